// Stand-in for the console's licensing and computer counts (PluginCommon): no licence is installed
// here, so the licence key is empty; the computers come from settings.xml.
using System.Xml;

namespace PluginCommon
{
    public class Licensing
    {
        public string LicenseKey
        {
            get { return ""; }
        }
    }

    public static class ComputerTypes
    {
        public static int ComputersCount
        {
            get { return new selmcrmi.ComputersSettings.ComputersManager().GetComputerNames().Count; }
        }
    }

    public static class ServiceState
    {
        public static readonly ComputersInfo ComputersInfo = new ComputersInfo();
    }

    public class ComputersInfo
    {
        public int DisabledMachinesCount
        {
            get { return 0; }
        }
    }
}
