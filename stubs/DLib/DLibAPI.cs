// Stand-in for the event store API's entry point (DLibConnector.DLibAPI): hands out the main
// event store and its tables. The store is a SQLite file at the main file storage path of the
// settings (selmcrmi.DbConnections.DbConnsMgr.MainFileStorage: Path and DbName).
namespace DLibConnector
{
    public static class DLibAPI
    {
        private static readonly DLib.v2.DBase mainDBase = new DLib.v2.DBase();

        public static DLib.v2.DBase GetMainDBase()
        {
            return mainDBase;
        }

        public static DLib.v2.DTable GetMainDBaseTable(string name)
        {
            return mainDBase.GetTable(name);
        }
    }
}
