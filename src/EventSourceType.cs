namespace EventsManagerStatus
{
    /// <summary>
    /// The kind of an event source: a computer, or a SQL Server or Oracle server from the SQL
    /// audit settings.
    /// </summary>
    public enum EventSourceType
    {
        Computer,
        SQLServer,
        OracleServer
    }
}
