using System.Collections.ObjectModel;
using VideoOS.Platform.License;

namespace RalveRo
{
    /// <summary>
    /// The licence that the plug-in asks its host for: the NIO site licence of this plug-in.
    /// </summary>
    internal static class RalveRoLicenseHandler
    {
        internal static Collection<LicenseInformation> GetLicenseInformations()
        {
            return new Collection<LicenseInformation>
            {
                new LicenseInformation { PluginId = RalveRoDefinition.RalveRoPluginId, LicenseType = RalveRoDefinition.ServerLicenseId }
            };
        }
    }
}
