/*
 * Carries the options for storing a NetworkFile: where it goes (section, uid, package), its title
 * and date, and whether its data is gzipped and encrypted.
 */
namespace Utils
{
    public class NetworkFileParams
    {
        public string PackageTitle = null;
        public string Package = null;
        public string Section = null;
        public string UID = null;
        public string Title = null;
        public string Ext = null;
        public bool GZip = false;
        public bool Crypt = false;
        public string[] CustomCrypt = null;
        public DTime EffectiveDate = null;

        /// <summary>
        /// Turns gzip and encryption on by default and leaves UID null, so a save assigns a new
        /// GUID.
        /// </summary>
        public NetworkFileParams(string section, string package, DTime effdate = null, string title = null, bool gzip = true, bool crypt = true, string[] customCrypt = null)
        {
            Section = section;
            Package = package;
            Title = title;
            EffectiveDate = effdate;
            GZip = gzip;
            Crypt = crypt;
            CustomCrypt = customCrypt;
        }

        /// <summary>
        /// Only identifies an existing file; GZip and Crypt stay false.
        /// </summary>
        public NetworkFileParams(string section, string uid)
        {
            Section = section;
            UID = uid;
        }
    }
}
