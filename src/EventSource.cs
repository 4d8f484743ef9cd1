using System;

namespace EventsManagerStatus
{
    /// <summary>
    /// Plain holder pairing a source name with its type; neither value is checked, so Name may be
    /// null.
    /// </summary>
    public class EventSource
    {
        private string name;
        /// <summary>
        /// Represents the name of the event source
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private EventSourceType sourceType;
        /// <summary>
        /// Represents the type of the source (log file,windows event log,etc..)
        /// </summary>
        public EventSourceType SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the event source(DNS server,etc..)</param>
        /// <param name="sourceType">Type of the source</param>
        public EventSource(string name, EventSourceType sourceType)
        {
            this.name = name;
            this.sourceType = sourceType;
        }

        /// <summary>
        /// Returns the Name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns Name as is, so a list control bound to these shows the source name, or an
            // empty entry when Name is null.
            return Name;
        }
    }
}
