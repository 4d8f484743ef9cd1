// Stand-in for the host console framework (LandetroAppFramework): what a page asks of the console
// that loads it. The example host implements it.
using System;

namespace LandetroAppFramework
{
    public interface IFramework
    {
        /// <summary>Shows text in the console's status bar; progress -1 hides the progress bar.</summary>
        void SetStatusBar(string text, int progress, bool showProgress);

        /// <summary>Hands a request to another page of the console.</summary>
        object SendRequest(string senderId, string recipientId, string method, params object[] list);

        object GetSharedObject(string name);

        void SetSharedObject(string name, object value);
    }

    /// <summary>Marks a class as a page that the console loads.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PageAttribute : Attribute
    {
    }
}
