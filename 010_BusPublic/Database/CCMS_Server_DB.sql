-- The central database CCMS_Server_DB that the meter-reading card screen (CardQueryCtr) exports into:
-- the sales and the meter readings of every local database, named by D_DatabaseName / QD_DatabaseName.
CREATE TABLE Detail (
	D_DatabaseName varchar(50) NOT NULL DEFAULT '',
	D_AreaName varchar(50) NOT NULL DEFAULT '',
	D_UserId int NOT NULL DEFAULT 0,
	D_UserName varchar(50) NOT NULL DEFAULT '',
	D_UserAddress varchar(100) NOT NULL DEFAULT '',
	D_PriceName varchar(50) NOT NULL DEFAULT '',
	D_OperatorName varchar(50) NOT NULL DEFAULT '',
	D_ChargeMoney money NOT NULL DEFAULT 0,
	D_ChargeAmount money NOT NULL DEFAULT 0,
	D_BaseMoney money NOT NULL DEFAULT 0,
	D_OtherMoney1 money NOT NULL DEFAULT 0,
	D_OtherMoney2 money NOT NULL DEFAULT 0,
	D_OtherMoney3 money NOT NULL DEFAULT 0,
	D_PriceRateMoney money NOT NULL DEFAULT 0,
	D_KindId int NOT NULL DEFAULT 0,
	D_HappenDate datetime NULL
);

CREATE TABLE QueryDetail (
	QD_DatabaseName varchar(50) NOT NULL DEFAULT '',
	QD_AreaName varchar(50) NOT NULL DEFAULT '',
	QD_UserId int NOT NULL DEFAULT 0,
	QD_UserName varchar(50) NOT NULL DEFAULT '',
	QD_UserAddress varchar(100) NOT NULL DEFAULT '',
	QD_PriceName varchar(50) NOT NULL DEFAULT '',
	QD_MeterNo int NOT NULL DEFAULT 0,
	QD_LeaveAmount money NOT NULL DEFAULT 0,
	QD_TotalAmount money NOT NULL DEFAULT 0,
	QD_StartAmount money NOT NULL DEFAULT 0,
	QD_Year int NOT NULL DEFAULT 0,
	QD_Month int NOT NULL DEFAULT 0,
	QD_Day int NOT NULL DEFAULT 0,
	QD_HappenDate datetime NULL
);
