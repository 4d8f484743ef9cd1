// Stand-in for the console's user rights (CommonUtils.UserRightsPolicy): the rights of the logged-on
// user, read from the <UserRights> section of settings.xml in the data folder. Each right is a
// bit set; the flag names that the pages test are int constants over the same bits.
using System.Collections.Generic;
using System.Xml;

namespace CommonUtils
{
    public class UserRightsPolicy
    {
        private readonly Dictionary<string, int> rights = new Dictionary<string, int>();

        public static class Rights
        {
            public const int Read = 1;
            public const int Write = 2;
            public const int Modify = 4;
        }

        public static class Right
        {
            public const int ApplyAllow = 1;
        }

        public static class RightPolicy
        {
            public const int allowedBit = 1;
        }

        /// <summary>Reads the rights from settings.xml in the given data folder.</summary>
        public UserRightsPolicy(string dataFolder)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(System.IO.Path.Combine(dataFolder, "settings.xml"));
            foreach (XmlElement right in doc.SelectNodes("/Settings/UserRights/Right"))
            {
                rights[right.GetAttribute("Name")] = int.Parse(right.GetAttribute("Value"));
            }
        }

        /// <summary>The bits granted for the named right; 0 for a right that is not listed.</summary>
        public int GetRightPolicy(string name)
        {
            int value;
            return rights.TryGetValue(name, out value) ? value : 0;
        }
    }

    public static class EnumRights
    {
        public const int All = UserRightsPolicy.Rights.Read | UserRightsPolicy.Rights.Write | UserRightsPolicy.Rights.Modify;
    }

    public static class AccessLevel
    {
        public const int Create = 8;
    }

    public static class GrantedRights
    {
        public const int Save = UserRightsPolicy.Rights.Read | UserRightsPolicy.Rights.Write | UserRightsPolicy.Rights.Modify;
    }
}
