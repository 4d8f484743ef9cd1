namespace EventsManagerStatus
{
    /// <summary>
    /// What the monitor panels and views call to reach each other and the page: a request goes to
    /// the panel named recipientId, or, with no recipient, to the page itself.
    /// </summary>
    public interface IMonitorPanelsCreator
    {
        object SendRequest(string senderId, string recipientId, string method, params object[] list);
    }
}
