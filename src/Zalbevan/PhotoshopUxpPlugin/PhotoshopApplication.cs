/*
 * Builds the path of the installed Photoshop's settings file on top of AdobeClientApplication,
 * whose constructor receives PluginPrivateData.PhotoshopExec.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.IO;

    public class PhotoshopApplication : AdobeClientApplication
    {
        public PhotoshopApplication() : base(PluginPrivateData.PhotoshopExec)
        {
        }

        public String GetSettingsDirectory()
        {
            // Callers get String.Empty, not null, while the application isn't running, so they
            // should test for an empty string before using the path.
            if (this.GetApplicationStatus() != ClientApplicationStatus.Running)
            {
                return String.Empty;
            }
            if (Helpers.IsMacintosh() == false)
            {
                // Off macOS the DisplayName appears twice: for a DisplayName D the path ends in D,
                // then D followed by the extension.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PluginPrivateData.ApplicationDataDir, base.LatestInstalledVersion.DisplayName, base.LatestInstalledVersion.DisplayName + PluginPrivateData.SettingsFileExtension);
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PluginPrivateData.LibraryAppSupport, PluginPrivateData.AdobeDirectoryName, base.LatestInstalledVersion.DisplayName + PluginPrivateData.SettingsFileExtension);
        }
    }
}
