/*
 * Constant strings and one separator character, grouped by use: command names, the editor's own
 * spellings of adjustment kinds, and process and folder names.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;

    public static class CommandIdentifiers
    {
        public const String LayerCommand = "LayerCommand";
        public const Char SplitChar = ';';
        public const String ToggleMaskEnabled = "toggleMaskEnabled";
    }

    public static class AdjustmentIdentifiers
    {
        public const String Curves = "Curves";
        public const String GradientMap = "GradientMap";

        // The editor's name for a noise gradient; the other form is "customStops".
        public const String GradMapNoise = "colorNoise";
    }

    public static class PluginPrivateData
    {
        // The editor's process name.
        public const String PhotoshopExec = "Photoshop";
        public const String ApplicationDataDir = "Adobe";
        /// <summary>
        /// The value begins with a space, so it can be appended directly to a name without adding a
        /// separator.
        /// </summary>
        public const String SettingsFileExtension = " Settings";
        public const String LibraryAppSupport = "Application Support";
        public const String AdobeDirectoryName = "Adobe";
    }
}
