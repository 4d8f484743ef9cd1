using System;
using System.Collections.Generic;
using LandetroAppFramework;

namespace EventsManagerStatus.Example
{
    /// <summary>
    /// The console's side of the page: the status bar, the shared objects, and the requests to
    /// the console's other pages, which are not part of this project and so are only written down.
    /// </summary>
    public class HostFramework : IFramework
    {
        private readonly Dictionary<string, object> sharedObjects = new Dictionary<string, object>();

        /// <summary>Raised with the status bar text, the progress (-1: none) and whether it shows.</summary>
        public event Action<string, int, bool> StatusBarChanged;

        /// <summary>Raised with one line per request to another page.</summary>
        public event Action<string> RequestSent;

        public object SendRequest(string senderId, string recipientId, string method, params object[] list)
        {
            List<string> args = new List<string>();
            foreach (object arg in list ?? new object[0])
            {
                args.Add(FormatArgument(arg));
            }
            string line = string.Format("{0} -> {1}.{2}({3})", senderId, recipientId, method, string.Join(", ", args));
            if (RequestSent != null)
            {
                RequestSent(line);
            }
            return null;
        }

        public void SetStatusBar(string text, int progress, bool showProgress)
        {
            if (StatusBarChanged != null)
            {
                StatusBarChanged(text, progress, showProgress);
            }
        }

        public object GetSharedObject(string name)
        {
            object value;
            return sharedObjects.TryGetValue(name, out value) ? value : null;
        }

        public void SetSharedObject(string name, object value)
        {
            sharedObjects[name] = value;
        }

        private static string FormatArgument(object arg)
        {
            if (arg == null)
            {
                return "null";
            }
            if (arg is string)
            {
                return "\"" + arg + "\"";
            }
            if (arg is System.Collections.IEnumerable)
            {
                List<string> items = new List<string>();
                foreach (object item in (System.Collections.IEnumerable)arg)
                {
                    items.Add(FormatArgument(item));
                }
                return "[" + string.Join(", ", items) + "]";
            }
            return arg.ToString();
        }
    }
}
