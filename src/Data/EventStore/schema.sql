-- The event store that the database fill-up panel counts through the DLib stand-in (stubs/DLib):
-- events.db, at <MainFileStorage Path>\<DbName> of settings.xml. One table per DLib table, one
-- column per field, named as the panel's filter lines name it: each row of "events" is one stored
-- event, and "log format" is one of oracle, sql, snmp, syslog, text, windows.
-- events.db is this schema with sample rows (5 SQL Server, 25 SNMP, 125 syslog, 625 Windows
-- events; none of Oracle or text logs). Rebuild it with:
--   rm -f events.db && sqlite3 events.db < schema.sql

CREATE TABLE events (
    "log format" TEXT NOT NULL
);

WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 625)
INSERT INTO events ("log format")
SELECT 'sql' FROM n WHERE i <= 5
UNION ALL SELECT 'snmp' FROM n WHERE i <= 25
UNION ALL SELECT 'syslog' FROM n WHERE i <= 125
UNION ALL SELECT 'windows' FROM n;
