// Stand-in for the event store API's database (DLib.v2.DBase), over a SQLite file: the store file
// is <MainFileStorage Path>/<DbName> from the settings, backslashes turned into slashes, since
// SQLite's native open does not go through MONO_IOMAP. GetTable throws when the store file is
// missing, as the real API does when it cannot reach its server. The store's schema comes with
// its data: a table per DLib table (e.g. "events"), one column per field, named as the filter
// lines name it (e.g. "log format").
using System.Collections.Generic;
using System.IO;
using selmcrmi.DbConnections;

namespace DLib.v2
{
    public class DBase
    {
        private readonly Dictionary<string, DTable> tables = new Dictionary<string, DTable>();

        /// <summary>The same table object for the same name, so that queries added through one
        /// call can be run and read through another.</summary>
        public DTable GetTable(string name)
        {
            string path = StorePath;
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Event store not found: " + path, path);
            }

            DTable table;
            if (!tables.TryGetValue(name, out table))
            {
                table = new DTable(name);
                tables.Add(name, table);
            }
            return table;
        }

        internal static string StorePath
        {
            get
            {
                FileStorageInfo storage = DbConnsMgr.MainFileStorage;
                return (storage.Path + "/" + storage.DbName).Replace('\\', '/');
            }
        }
    }
}
