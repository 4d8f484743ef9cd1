/*
 * Five database names; as enum values they run from zero to four.
 */
namespace EventsManagerStatus.MonitorPanels
{
    public enum SQLCEDatabase
    {
        CriticalEvents,
        Logons,
        NetFiltering,
        NSM,
        Services
    }
}
