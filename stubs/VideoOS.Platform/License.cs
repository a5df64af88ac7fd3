// Stand-in for VideoOS.Platform.License and the licence server. The licence server always
// refuses: it hands out no licence, whatever is asked.
using System;

namespace VideoOS.Platform.License
{
    public class LicenseInformation
    {
        public Guid PluginId { get; set; }
        public string LicenseType { get; set; }
        public DateTime Expire { get; set; }
    }

    public class LicenseManager
    {
        public ReservedLicenseManager ReservedLicenseManager { get; } = new ReservedLicenseManager();
    }

    public class ReservedLicenseManager
    {
        public LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
        {
            return null;
        }
    }
}
