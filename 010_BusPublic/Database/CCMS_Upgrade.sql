-- Upgrade of a database that Database\CCMS_DB.sql made: it already has every table, so only the version
-- row is set (DBOper.UpgradeDatabase then records V1.01 in Ini\SysFile.ini). Safe to run again.
UPDATE SysKind SET SK_Name = 'V3.43' WHERE SK_Id = 9000;
