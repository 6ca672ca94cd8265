// Stand-in for the editor's plug-in installer agent, which the host's API calls: it is not to be had here.
// Installing records the package in the agent's folder under its file name; uninstalling removes the package of that id.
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

            Directory.CreateDirectory(InstalledDirectory);
            File.Copy(packagePath, Path.Combine(InstalledDirectory, Path.GetFileName(packagePath)), true);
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
