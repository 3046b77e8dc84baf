-- Upgrade of a database that Database\CCMS_DB.sql made: it already has every table, so only the version
-- row is set and Machine row 0 (no concentrator) added where an earlier script left it out
-- (DBOper.UpgradeDatabase then records V1.01 in Ini\SysFile.ini). Safe to run again.
UPDATE SysKind SET SK_Name = 'V3.43' WHERE SK_Id = 9000;
INSERT INTO Machine (M_Id) SELECT 0 WHERE NOT EXISTS (SELECT M_Id FROM Machine WHERE M_Id = 0);
