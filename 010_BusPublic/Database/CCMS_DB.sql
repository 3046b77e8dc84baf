-- CCMS database: the tables the code reads and writes, the fixed lookup rows and the first operator.
-- DBOper.CreateDatabase runs the whole file as one batch in one transaction (no GO). Ids the code
-- never inserts are IDENTITY; flags and ranks are int. DBOper.UpdateDatabase renames the lookup rows
-- from Ini\ResFile.ini at every start.

CREATE TABLE Account (
	AC_Id int NOT NULL PRIMARY KEY,
	AC_UserId int NOT NULL DEFAULT 0,
	AC_PriceId int NOT NULL DEFAULT 0,
	AC_MeterNo int NOT NULL DEFAULT 0,
	AC_SavingNo int NOT NULL DEFAULT 0,
	AC_UpdateNo int NOT NULL DEFAULT 0,
	AC_MotStatus int NOT NULL DEFAULT 0,
	AC_OverFlat int NOT NULL DEFAULT 0,
	AC_Electric int NOT NULL DEFAULT 0,
	AC_UserFlag int NOT NULL DEFAULT 0,
	AC_ChargeAmount money NOT NULL DEFAULT 0,
	AC_TotalAmount money NOT NULL DEFAULT 0,
	AC_LeaveAmount money NOT NULL DEFAULT 0,
	AC_OverflatAmount money NOT NULL DEFAULT 0,
	AC_TotalUserTon money NOT NULL DEFAULT 0,
	AC_MeterCode money NOT NULL DEFAULT 0,
	AC_StallStatus int NOT NULL DEFAULT 0,
	AC_MagneticStatus int NOT NULL DEFAULT 0,
	AC_MagneticCount int NOT NULL DEFAULT 0,
	AC_LowTensionCount int NOT NULL DEFAULT 0,
	AC_DecimalBit money NOT NULL DEFAULT 0,
	AC_BrushFlag int NOT NULL DEFAULT 0,
	AC_CardLeave money NOT NULL DEFAULT 0,
	AC_OpenDate datetime NULL,
	AC_BeginDate datetime NULL,
	AC_EndDate datetime NULL,
	AC_BrushDate datetime NULL,
	AC_LastSaveDate datetime NULL,
	AC_LastSaveAmount money NOT NULL DEFAULT 0,
	AC_UserAmount money NOT NULL DEFAULT 0,
	AC_UserAmount1 money NOT NULL DEFAULT 0,
	AC_UserAmount2 money NOT NULL DEFAULT 0,
	AC_UserAmount3 money NOT NULL DEFAULT 0,
	AC_UserAmount4 money NOT NULL DEFAULT 0,
	AC_UserAmount5 money NOT NULL DEFAULT 0,
	AC_UserAmount6 money NOT NULL DEFAULT 0,
	AC_UserAmount7 money NOT NULL DEFAULT 0,
	AC_UserAmount8 money NOT NULL DEFAULT 0,
	AC_UserAmount9 money NOT NULL DEFAULT 0,
	AC_UserAmount10 money NOT NULL DEFAULT 0,
	AC_UserAmount11 money NOT NULL DEFAULT 0,
	AC_UserAmount12 money NOT NULL DEFAULT 0,
	AC_DeviceNo bigint NOT NULL DEFAULT 0,
	AC_DeviceAddress int NOT NULL DEFAULT 0,
	AC_MachineId int NOT NULL DEFAULT 0,
	AC_OtherFlag int NOT NULL DEFAULT 0,
	AC_EleLevel money NOT NULL DEFAULT 0,
	AC_SetFlag int NOT NULL DEFAULT 0,
	AC_Enabled int NOT NULL DEFAULT 0,
	AC_StartCode money NOT NULL DEFAULT 0,
	AC_MeterSn varchar(50) NOT NULL DEFAULT '',
	AC_CreateDate datetime NULL,
	AC_UpdateDate datetime NULL
);

CREATE TABLE AccountKind (
	AK_Id int NOT NULL PRIMARY KEY,
	AK_Name varchar(50) NOT NULL DEFAULT '',
	AK_Block int NOT NULL DEFAULT 0,
	AK_MeterId int NOT NULL DEFAULT 0,
	AK_SysPsw int NOT NULL DEFAULT 0,
	AK_SysCode int NOT NULL DEFAULT 0,
	AK_LimitAmount money NOT NULL DEFAULT 0,
	AK_StoredAmount money NOT NULL DEFAULT 0,
	AK_WeakPrompt money NOT NULL DEFAULT 0,
	AK_StrongPrompt money NOT NULL DEFAULT 0,
	AK_OverFlat money NOT NULL DEFAULT 0,
	AK_EleLevel money NOT NULL DEFAULT 0,
	AK_MaxAmount money NOT NULL DEFAULT 0,
	AK_MeterNum int NOT NULL DEFAULT 0,
	AK_SerialPort int NOT NULL DEFAULT 0
);

CREATE TABLE Price (
	P_Id int NOT NULL PRIMARY KEY,
	P_Name varchar(50) NOT NULL DEFAULT '',
	P_Base1 money NOT NULL DEFAULT 0,
	P_Base2 money NOT NULL DEFAULT 0,
	P_Base3 money NOT NULL DEFAULT 0,
	P_Base4 money NOT NULL DEFAULT 0,
	P_Base5 money NOT NULL DEFAULT 0,
	P_Base6 money NOT NULL DEFAULT 0,
	P_Ton1 money NOT NULL DEFAULT 0,
	P_Ton2 money NOT NULL DEFAULT 0,
	P_Ton3 money NOT NULL DEFAULT 0,
	P_Ton4 money NOT NULL DEFAULT 0,
	P_Ton5 money NOT NULL DEFAULT 0,
	P_Other1 money NOT NULL DEFAULT 0,
	P_Other2 money NOT NULL DEFAULT 0,
	P_Price1 money NOT NULL DEFAULT 0,
	P_Price2 money NOT NULL DEFAULT 0,
	P_Price3 money NOT NULL DEFAULT 0,
	P_Price4 money NOT NULL DEFAULT 0,
	P_Price5 money NOT NULL DEFAULT 0,
	P_Price6 money NOT NULL DEFAULT 0,
	P_PriceDate datetime NULL,
	P_LimitMoney money NOT NULL DEFAULT 0,
	P_OpenDate datetime NULL,
	P_BeginDate datetime NULL,
	P_EndDate datetime NULL,
	P_CloseDate datetime NULL,
	P_EleLevel int NOT NULL DEFAULT 0,
	P_OpenRate int NOT NULL DEFAULT 0,
	P_Order int NOT NULL DEFAULT 0,
	P_PriceRate money NOT NULL DEFAULT 0,
	P_PriceLen int NOT NULL DEFAULT 0,
	P_EleRate int NOT NULL DEFAULT 0,
	P_AccKindId int NOT NULL DEFAULT 0,
	P_LowMoney money NOT NULL DEFAULT 0,
	P_LowAmount money NOT NULL DEFAULT 0,
	P_Enabled int NOT NULL DEFAULT 0,
	P_CreateDate datetime NULL,
	P_UpdateDate datetime NULL
);

CREATE TABLE UserInfo (
	U_Id int NOT NULL PRIMARY KEY,
	U_Name varchar(50) NOT NULL DEFAULT '',
	U_Address varchar(100) NOT NULL DEFAULT '',
	U_Square money NOT NULL DEFAULT 0,
	U_Phone varchar(50) NOT NULL DEFAULT '',
	U_Paperwork varchar(50) NOT NULL DEFAULT '',
	U_AreaId int NOT NULL DEFAULT 0,
	U_Status int NOT NULL DEFAULT 0,
	U_WStatus int NOT NULL DEFAULT 0,
	U_CreateDate datetime NULL,
	U_UpdateDate datetime NULL,
	U_Remark varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE UserKind (
	UK_Id int NOT NULL PRIMARY KEY,
	UK_Name varchar(50) NOT NULL DEFAULT ''
);

CREATE TABLE Area (
	A_Id int NOT NULL PRIMARY KEY,
	A_Name varchar(50) NOT NULL DEFAULT '',
	A_Parent int NOT NULL DEFAULT 0
);

CREATE TABLE Area_Operator (
	AO_AreaId int NOT NULL DEFAULT 0,
	AO_OperatorId int NOT NULL DEFAULT 0
);

CREATE TABLE Detail (
	D_Id int IDENTITY(1,1) PRIMARY KEY,
	D_AccountId int NOT NULL DEFAULT 0,
	D_SavingNo int NOT NULL DEFAULT 0,
	D_TotalSavingNo int NOT NULL DEFAULT 0,
	D_ChargeMoney money NOT NULL DEFAULT 0,
	D_ChargeAmount money NOT NULL DEFAULT 0,
	D_BaseMoney money NOT NULL DEFAULT 0,
	D_OtherMoney1 money NOT NULL DEFAULT 0,
	D_OtherMoney2 money NOT NULL DEFAULT 0,
	D_OtherMoney3 money NOT NULL DEFAULT 0,
	D_PriceRateMoney money NOT NULL DEFAULT 0,
	D_LastBalance money NOT NULL DEFAULT 0,
	D_Balance money NOT NULL DEFAULT 0,
	D_CardUpdateNo int NOT NULL DEFAULT 0,
	D_PriceUpdateNo int NOT NULL DEFAULT 0,
	D_OldMeterSn varchar(50) NOT NULL DEFAULT '',
	D_OldCode money NOT NULL DEFAULT 0,
	D_NewMeterSn varchar(50) NOT NULL DEFAULT '',
	D_NewCode money NOT NULL DEFAULT 0,
	D_BrushFlag int NOT NULL DEFAULT 0,
	D_KindId int NOT NULL DEFAULT 0,
	D_OperatorId int NOT NULL DEFAULT 0,
	D_HappenDate datetime NULL,
	D_Remark varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE DetailKind (
	DK_Id int NOT NULL PRIMARY KEY,
	DK_Name varchar(50) NOT NULL DEFAULT ''
);

CREATE TABLE MeterKind (
	MK_Id int NOT NULL PRIMARY KEY,
	MK_Name varchar(50) NOT NULL DEFAULT '',
	MK_SysId int NOT NULL DEFAULT 0,
	MK_Enabled int NOT NULL DEFAULT 0,
	MK_Description varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE Operator (
	O_Id int NOT NULL PRIMARY KEY,
	O_Name varchar(50) NOT NULL DEFAULT '',
	O_Password varchar(50) NOT NULL DEFAULT '',
	O_MeterRank int NOT NULL DEFAULT 0,
	O_AccountRank int NOT NULL DEFAULT 0,
	O_SetCard int NOT NULL DEFAULT 0,
	O_ClearCard int NOT NULL DEFAULT 0,
	O_PriceRank int NOT NULL DEFAULT 0,
	O_AreaRank int NOT NULL DEFAULT 0,
	O_UserRank int NOT NULL DEFAULT 0,
	O_ModifyCharge int NOT NULL DEFAULT 0,
	O_ChangeCard int NOT NULL DEFAULT 0,
	O_ChangeMeter int NOT NULL DEFAULT 0,
	O_Destroyed int NOT NULL DEFAULT 0,
	O_PriceType int NOT NULL DEFAULT 0,
	O_FreeCharge int NOT NULL DEFAULT 0,
	O_OperatorRank int NOT NULL DEFAULT 0,
	O_UserCtr int NOT NULL DEFAULT 0,
	O_ChangeUser int NOT NULL DEFAULT 0,
	O_LoginKind int NOT NULL DEFAULT 0,
	O_Random int NOT NULL DEFAULT 0,
	O_CreateDate datetime NULL,
	O_UpdateDate datetime NULL
);

CREATE TABLE OperatorLog (
	OL_Id int IDENTITY(1,1) PRIMARY KEY,
	OL_DetailKind int NOT NULL DEFAULT 0,
	OL_Operator int NOT NULL DEFAULT 0,
	OL_HappenDate datetime NULL
);

CREATE TABLE Machine (
	M_Id int NOT NULL PRIMARY KEY,
	M_Address int NOT NULL DEFAULT 0,
	M_Name varchar(50) NOT NULL DEFAULT '',
	M_CommKind int NOT NULL DEFAULT 0,
	M_SerialPort int NOT NULL DEFAULT 0,
	M_BaudRate int NOT NULL DEFAULT 0,
	M_Parity int NOT NULL DEFAULT 0
);

CREATE TABLE QueryDetail (
	QD_Id int IDENTITY(1,1) PRIMARY KEY,
	QD_AccountId int NOT NULL DEFAULT 0,
	QD_MeterNo int NOT NULL DEFAULT 0,
	QD_LeaveAmount money NOT NULL DEFAULT 0,
	QD_TotalAmount money NOT NULL DEFAULT 0,
	QD_StartAmount money NOT NULL DEFAULT 0,
	QD_Year int NOT NULL DEFAULT 0,
	QD_Month int NOT NULL DEFAULT 0,
	QD_Day int NOT NULL DEFAULT 0,
	QD_HappenDate datetime NULL
);

CREATE TABLE WAccount (
	WA_Id int NOT NULL PRIMARY KEY,
	WA_UserId int NOT NULL DEFAULT 0,
	WA_Square money NOT NULL DEFAULT 0,
	WA_Price money NOT NULL DEFAULT 0,
	WA_BeginDate datetime NULL,
	WA_EndDate datetime NULL,
	WA_Balance money NOT NULL DEFAULT 0,
	WA_Enabled int NOT NULL DEFAULT 0
);

CREATE TABLE WDetail (
	WD_Id int IDENTITY(1,1) PRIMARY KEY,
	WD_WAccountId int NOT NULL DEFAULT 0,
	WD_Amount money NOT NULL DEFAULT 0,
	WD_Money money NOT NULL DEFAULT 0,
	WD_Name varchar(50) NOT NULL DEFAULT '',
	WD_Other int NOT NULL DEFAULT 0,
	WD_Kind int NOT NULL DEFAULT 0,
	WD_OperatorId int NOT NULL DEFAULT 0,
	WD_BeginDate datetime NULL,
	WD_EndDate datetime NULL,
	WD_HappenDate datetime NULL
);

CREATE TABLE SysKind (
	SK_Id int NOT NULL PRIMARY KEY,
	SK_Name varchar(50) NOT NULL DEFAULT ''
);

CREATE TABLE Invoice (
	Id int IDENTITY(1,1) PRIMARY KEY,
	InvoiceCode varchar(12) NOT NULL DEFAULT '',
	UserId varchar(20) NOT NULL DEFAULT '',
	UserName varchar(50) NOT NULL DEFAULT '',
	UserAddress varchar(100) NOT NULL DEFAULT '',
	PriceKind varchar(50) NOT NULL DEFAULT '',
	Amount varchar(20) NOT NULL DEFAULT '',
	BasePrice varchar(20) NOT NULL DEFAULT '',
	BaseMoney varchar(20) NOT NULL DEFAULT '',
	SmallBaseMoney varchar(20) NOT NULL DEFAULT '',
	BigBaseMoney varchar(100) NOT NULL DEFAULT '',
	LastBalance varchar(20) NOT NULL DEFAULT '',
	Balance varchar(20) NOT NULL DEFAULT '',
	BaseInvoiceNo varchar(8) NOT NULL DEFAULT '',
	OtherPrice varchar(20) NOT NULL DEFAULT '',
	OtherMoney varchar(20) NOT NULL DEFAULT '',
	SmallOtherMoney varchar(20) NOT NULL DEFAULT '',
	BigOtherMoney varchar(100) NOT NULL DEFAULT '',
	OtherInvoiceNo varchar(8) NOT NULL DEFAULT '',
	Operator varchar(50) NOT NULL DEFAULT '',
	HappenDate datetime NULL,
	Enabled int NOT NULL DEFAULT 0,
	UserKind varchar(20) NOT NULL DEFAULT '',
	UserSquare varchar(20) NOT NULL DEFAULT '',
	PaperWork varchar(50) NOT NULL DEFAULT '',
	Rate varchar(20) NOT NULL DEFAULT ''
);

INSERT INTO DetailKind (DK_Id, DK_Name) VALUES
(1,'Log in'),(2,'Log out'),(3,'Add area'),(4,'Modify area'),(5,'Register user'),(6,'Modify user'),
(7,'Delete user'),(8,'Delete area'),(9,'Move area users'),(10,'Blacklist user'),
(11,'Add account kind'),(12,'Modify account kind'),(13,'Open account'),(14,'Charge'),
(15,'Replace card'),(16,'Change meter'),(17,'Cancel by card'),(18,'Close user account'),
(19,'Add concentrator'),(20,'Modify concentrator'),(21,'Reprint receipt'),(22,'Change price type'),
(23,'Reset charge'),(24,'Remove from blacklist'),(25,'Delete account kind'),
(26,'Make setting card'),(39,'Add price'),(40,'Modify price'),(41,'Add operator'),
(43,'Replace price'),(45,'Modify operator'),(46,'Transfer out'),(47,'Transfer in');

-- MK_SysId is the number of the card class the meter's card is written with; 60 has no card
INSERT INTO MeterKind (MK_Id, MK_Name, MK_SysId, MK_Enabled) VALUES
(1,'YA846',43,1),
(2,'DAE10',43,1),
(3,'QA830',43,1),
(4,'YA858',43,1),
(5,'YA841',2,1),
(6,'DAE00',2,1),
(7,'QA820',2,1),
(8,'YA842',2,1),
(9,'Y220A1',3,1),
(10,'YA880',9,1),
(11,'YA892',6,1),
(12,'YA893',6,1),
(13,'R201A11',8,1),
(14,'R201A10',8,1),
(15,'YA881',9,1),
(16,'YA811',10,1),
(17,'YA811R',10,1),
(18,'RC846',43,1),
(19,'R201A12',11,1),
(20,'DA120',28,1),
(21,'YA870',6,1),
(22,'R201B10',14,1),
(23,'YA895',15,1),
(24,'DK141',16,1),
(25,'DK142',16,1),
(26,'CPU810',17,1),
(27,'DCE10',25,1),
(28,'YD811',18,1),
(29,'DAXXX',19,1),
(30,'YAXXX',20,1),
(31,'RC810',8,1),
(32,'YC83X',21,1),
(33,'DCXXX',36,1),
(34,'QC1200',2,1),
(35,'RCXXX',33,1),
(36,'YC830',22,1),
(37,'YJ1800',23,1),
(38,'YJ1810',23,1),
(39,'XG410',24,1),
(40,'DCXXX1',26,1),
(41,'YA847',43,1),
(42,'YJ3600',27,1),
(43,'DA121',28,1),
(44,'YA5200',9,1),
(45,'YA6200',9,1),
(46,'YK3100',27,1),
(47,'YA6600',33,1),
(48,'DC1016',32,1),
(49,'YA6610',33,1),
(50,'YDXXX',34,1),
(51,'DKXXX',34,1),
(52,'YANew1',40,1),
(53,'YANew2',40,1),
(54,'4442W',36,1),
(55,'4442E',3,1),
(56,'4442G',36,1),
(57,'4442H',36,1),
(58,'YA868',43,1),
(59,'R201C10',37,1),
(60,'R201D10',0,0),
(61,'YA848',43,1),
(62,'YANew3',40,1),
(63,'YANew4',40,1),
(64,'YANew5',40,1),
(65,'YANew6',40,1),
(66,'YANew7',40,1),
(67,'YANew8',40,1),
(68,'YANew9',40,1),
(69,'YANew10',40,1),
(70,'YANew11',41,1),
(71,'YANew12',42,1),
(72,'YANew13',40,1),
(73,'JX1',43,1),
(74,'JX2',43,1);

INSERT INTO UserKind (UK_Id, UK_Name) VALUES
(1,'Not opened'),(2,'Opened'),(3,'Closed'),(4,'Suspended'),(5,'Blacklisted');

INSERT INTO SysKind (SK_Id, SK_Name) VALUES (9000,'V3.43');

-- The root of the area tree (UserMgtCtr refuses to delete area 1; new areas are made under a chosen one)
INSERT INTO Area (A_Id, A_Name, A_Parent) VALUES (1,'All areas',0);

-- Machine row 0 is "no concentrator": accounts of the meter kinds without one keep AC_MachineId 0, and the
-- remote-reading lists join Machine on M_Id = AC_MachineId
INSERT INTO Machine (M_Id) VALUES (0);

-- The first operator: every right, password login, no area hidden (no Area_Operator rows)
INSERT INTO Operator (O_Id, O_Name, O_Password, O_MeterRank, O_AccountRank, O_SetCard, O_ClearCard, O_PriceRank, O_AreaRank, O_UserRank, O_ModifyCharge, O_ChangeCard, O_ChangeMeter, O_Destroyed, O_PriceType, O_FreeCharge, O_OperatorRank, O_UserCtr, O_ChangeUser, O_LoginKind, O_Random, O_CreateDate, O_UpdateDate)
VALUES (1, 'admin', 'admin', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, '2000-01-01 00:00:00', '2000-01-01 00:00:00');
