-- The dashboard cache: the tables that the Status page's Logon, System services, Network and
-- Critical events charts read through System.Data.SqlServerCe (here SQLite under that name).
-- dashboard_blank.sdf is this schema with no rows; the page opens dashboard.sdf in the same
-- folder, and copies the blank file over it when it cannot be opened. Rebuild the blank file with:
--   rm -f dashboard_blank.sdf && sqlite3 dashboard_blank.sdf < schema.sql
--
-- Each row is one cached event. Dates are text 'yyyy-MM-dd HH:mm:ss':
--   event_date  the day of the event at 12:00:00 (the queries compare it with noon of a day),
--   event_time  the moment of the event.
-- id is the event's id in the event database. Text compares without regard to case, as in
-- SQL Server.

-- Logon and logoff events (LogonEventsMonitorPanel).
CREATE TABLE cache_logons (
    id               bigint,
    eventid          int,
    category         nvarchar(255) COLLATE NOCASE,
    in_work_hours    int,            -- 1 during work hours, 0 outside
    scanned_computer nvarchar(255) COLLATE NOCASE,
    username         nvarchar(255) COLLATE NOCASE,
    event_date       datetime,
    event_time       datetime
);

-- Service state changes (SystemServicesEventsMonitorPanel).
CREATE TABLE cache_services (
    id               bigint,
    eventid          int,
    flags            int,            -- ServiceControllerStatus: 1 stopped, 2 start pending,
                                     -- 3 stop pending, 4 running, 5 continue pending
    scanned_computer nvarchar(255) COLLATE NOCASE,
    servicename      nvarchar(255) COLLATE NOCASE,
    event_date       datetime,
    event_time       datetime
);

-- Windows Filtering Platform connections, event 5156 (NetworkEventsMonitorPanel).
CREATE TABLE cache_netfiltering (
    id               bigint,
    eventid          int,
    appname          nvarchar(255) COLLATE NOCASE,
    port             nvarchar(20) COLLATE NOCASE,   -- port number as text
    sourceaddr       nvarchar(64) COLLATE NOCASE,
    destaddr         nvarchar(64) COLLATE NOCASE,
    direction        int,            -- 0 inbound, 1 outbound
    protocol         nvarchar(20) COLLATE NOCASE,   -- IANA protocol number as text, e.g. 6
    computer         nvarchar(255) COLLATE NOCASE,
    username         nvarchar(255) COLLATE NOCASE,
    event_date       datetime,
    event_time       datetime
);

-- Events that matched a critical-event check (ChecksMonitorTab, Critical events panel).
CREATE TABLE cache_critical_events (
    id               bigint,
    rule_name        nvarchar(255) COLLATE NOCASE,
    computer_name    nvarchar(255) COLLATE NOCASE,
    computer_group   nvarchar(255) COLLATE NOCASE,
    pc_alert_level   int,            -- 4 critical, 3 high
    table_source     nvarchar(20) COLLATE NOCASE,   -- windows, text, syslog, snmp, sql, oracle
    event_date       datetime,
    event_time       datetime
);
