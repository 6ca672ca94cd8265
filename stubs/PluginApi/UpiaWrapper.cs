// Stand-in for the editor's plug-in installer agent, which the host's API calls: it is not to be had here.
// Installing records the package in the agent's folder under the id in its manifest.json; uninstalling removes the package of that id.
using System.IO.Compression;
using Newtonsoft.Json.Linq;

namespace Zalbevan
{
    public static class UpiaWrapper
    {
        internal static String InstalledDirectory { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Adobe", "UXP", "Plugins", "External");

        public static Boolean InstallPlugin(String packagePath, ref Int32 result)
        {
            if (!File.Exists(packagePath))
            {
                result = 2;
                return false;
            }

            String pluginId;
            using (var package = ZipFile.OpenRead(packagePath))
            using (var manifest = new StreamReader(package.GetEntry("manifest.json").Open()))
            {
                pluginId = (String)JObject.Parse(manifest.ReadToEnd())["id"];
            }

            Directory.CreateDirectory(InstalledDirectory);
            File.Copy(packagePath, Path.Combine(InstalledDirectory, pluginId + ".ccx"), true);
            result = 0;
            return true;
        }

        public static Boolean UninstallPlugin(String pluginId, out Int32 exitCode)
        {
            var package = Path.Combine(InstalledDirectory, pluginId + ".ccx");
            exitCode = File.Exists(package) ? 0 : 2;
            IoHelpers.DeleteFile(package);
            return exitCode == 0;
        }
    }
}
