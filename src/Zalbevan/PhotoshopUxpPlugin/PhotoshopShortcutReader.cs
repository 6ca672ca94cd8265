namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Reads the keyboard shortcuts from the assign*.txt files in the editor's settings directory.
    /// Each line holds one shortcut: "section,group,name,display name,keys", where section is
    /// "commands" or "adjustments" and keys is a text such as "Ctrl+Shift+c" (empty: no shortcut).
    /// </summary>
    public class PhotoshopShortcutReader
    {
        private readonly PhotoshopApplication _photoshopApplication;

        public PhotoshopShortcutReader(PhotoshopApplication photoshopApplication)
        {
            this._photoshopApplication = photoshopApplication;
        }

        [Obsolete("Reads the editor's shortcut files from disk.")]
        public (List<PluginAction> commands, List<PluginAction> adjustments) ReadShortcutActions()
        {
            var commands = new List<PluginAction>();
            var adjustments = new List<PluginAction>();

            foreach (var file in Directory.GetFiles(this._photoshopApplication.GetSettingsDirectory(), "assign*.txt"))
            {
                foreach (var line in File.ReadAllLines(file))
                {
                    var fields = line.SplitCsv(',');
                    if (fields.Length != 5)
                    {
                        continue;
                    }

                    var action = new PluginAction(true, fields[2], fields[3], "", fields[1], false, false);
                    var key = fields[4].GetPhotoshopKeyboardKey();
                    if (key != null)
                    {
                        action.KeyboardShortcut = new KeyboardShortcut(key);
                    }

                    if (fields[0] == "commands")
                    {
                        commands.Add(action);
                    }
                    else if (fields[0] == "adjustments")
                    {
                        adjustments.Add(action);
                    }
                }
            }

            return (commands, adjustments);
        }
    }
}
