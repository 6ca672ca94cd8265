/*
 * Connects the plugin host to Photoshop through a communication service and routes work both ways:
 * device commands and adjustments go out as calls, and messages from Photoshop come back as layer,
 * value and action updates. Load sets things up in order: it reads actions from an embedded
 * resource, watches the Photoshop settings folder for shortcut files, hooks the connection and
 * application start/stop events, and connects at once if Photoshop is already running. On connect,
 * the port is written into files under plugin storage, editor mode is selected and values are
 * requested. Incoming adjustment values fill a cache that TryGetAdjustmentValue reads, and a
 * disconnect or client error clears that cache. Install and Uninstall manage the packaged UXP
 * plugin through an installer wrapper and always return true.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using Newtonsoft.Json;

    // This class contains the plugin-level logic of the Zalbevan plugin.

    public class PhotoshopPlugin : Plugin
    {
        public override void Load()
        {
            // The base class runs first, so ClientApplication, Localization and Modes are in place
            // before anything below uses them.
            base.Load();

            // The cast throws if the host supplies a different application type, and Load then
            // stops here.
            this.photoshopApplication = (PhotoshopApplication)this.ClientApplication;

            // The handler must exist before shortcuts are read, before the watcher can raise
            // events and before any command or adjustment is routed to it.
            this.commandsHandler = new CommandsHandler(this.communicationService, this.photoshopApplication);

            // Static actions are registered before any connection, so they exist even when
            // Photoshop never connects.
            this.LoadResourceActions();

            // Retrieve settings directory dynamically from Photoshop
            String directory = this.photoshopApplication.GetSettingsDirectory();

            // Watch the settings directory only if it exists
            if (Directory.Exists(directory)) {

                // Create file system watcher instance to react on keyboard shortcut file changes
                this.shortcutFileWatcher = new FileSystemWatcher(directory, "assign*.txt");

                // Register events
                this.shortcutFileWatcher.Created += this.OnShortcutFileCreated;
                // Only Created and Deleted are hooked, so editing an existing assign*.txt file in
                // place does not trigger a reload. The events are raised on thread-pool threads.
                this.shortcutFileWatcher.Deleted += this.OnShortcutFileDeleted;
                this.shortcutFileWatcher.EnableRaisingEvents = true;

                // Load keyboard shortcuts
                this.commandsHandler.ReadShortcuts();
            }


            // The debounce is created before the connection events are hooked, because OnConnected
            // and both failure handlers use it.
            this.uxpCommandDebounce = new Debounce(this.SendDebouncedCommand);

            this.InitializeSettings();

            // Handlers are attached before any connection attempt, so the first connect, error or
            // message is not missed.
            this.communicationService.OnClientError += this.OnClientError;
            this.communicationService.OnConnected += this.OnConnected;
            this.communicationService.OnDisconnected += this.OnDisconnected;
            this.communicationService.OnMessageReceived += this.OnMessageReceived;

            // If Photoshop is not running yet, OnApplicationStarted makes the connection later
            // instead of the check below.
            this.ClientApplication.ApplicationStarted += this.OnApplicationStarted;
            this.ClientApplication.ApplicationStopped += this.OnApplicationStopped;

            if (this.ClientApplication.IsRunning())
            {
                // A failed connection is rethrown by ConnectToPhotoshop, so Load ends here without
                // updating the status.
                this.ConnectToPhotoshop();
            }

            // Sets the initial status. It is an error only if Photoshop runs but the connection is
            // missing.
            this.UpdatePluginStatus();
        }

        /// <summary>
        /// Tears down in the reverse order: the watcher first, so no shortcut reload can start
        /// while the connection closes.
        /// </summary>
        public override void Unload()
        {
            base.Unload();

            // Dispose file watcher
            this.shortcutFileWatcher?.Dispose();
            this.shortcutFileWatcher = null;

            // This also deletes the saved port files, so the port from this session is not left on
            // disk.
            this.DisconnectFromPhotoshop();

        }

        /// <summary>
        /// Never returns null. Before Load has created the handler, both shortcut lists come back
        /// as empty arrays, and a null from the base is also turned into an empty array.
        /// </summary>
        public override PluginActionParameter[] GetActionParameterValues(string actionName) =>
            (actionName) switch
            {
                "AvailableCommands" => this.commandsHandler?.ShortcutCommandParameters ?? new PluginActionParameter[0],
                "AvailableAdjustments" => this.commandsHandler?.ShortcutAdjustmentParameters ?? new PluginActionParameter[0],
                _ => base.GetActionParameterValues(actionName) ?? new PluginActionParameter[0]
            };

        /// <summary>
        /// Activates Photoshop before every command, so keystroke-style shortcuts reach its window
        /// and not the foreground app.
        /// </summary>
        public override void RunCommand(string commandName, string parameter)
        {
            try
            {
                // Ensure that Photoshop app process is in the foreground
                this.ClientApplication.Activate();

                switch (commandName)
                {
                    // These two commands run the command named by their parameter, with an empty
                    // parameter of its own.
                    case "InvokeCommand":
                    case "RunShortcut":
                        // For example, RunShortcut with parameter "copy" runs the command "copy"
                        // with an empty parameter.
                        this.commandsHandler.RunCommand(parameter, string.Empty);
                        break;
                    default:
                        // Any other name is passed through together with its own parameter.
                        this.commandsHandler.RunCommand(commandName, parameter);
                        break;
                }
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown, so the host still sees the failure.
                Tracer.Error("Zalbevan failed to run command " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Works like RunCommand: it activates Photoshop, forwards the name, parameter and signed
        /// step count, and logs and rethrows any failure.
        /// </summary>
        public override void ApplyAdjustment(string adjustmentName, string parameter, int diff)
        {
            try
            {
                // Ensure that Photoshop app process is in the foreground
                this.ClientApplication.Activate();

                this.commandsHandler.ApplyAdjustment(adjustmentName, parameter, diff);
            }
            catch (Exception e)
            {
                Tracer.Error("Zalbevan failed to apply adjustment " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Answers from the cache when it can. On a miss it asks Photoshop for the value and falls
        /// back to the base result for now. The reply arrives later through OnMessageReceived,
        /// which stores the value and raises OnAdjustmentValueChanged.
        /// </summary>
        protected override bool TryGetAdjustmentValue(string actionName, string actionParameter, out double adjustmentValue, out string adjustmentValueString)
        {
            try
            {
                // Adjustment values are only updated, if they're found in the dictionary.
                // If they're not found, then we have to request the value.
                if (!this.adjustmentValues.TryGetValueSafe(actionName, out var actionValue)
                    || (!actionValue.Value.HasValue && actionValue.Text.IsNullOrEmpty()))
                {


                    // Adjustment value not available, request value, if connected
                    if (this.communicationService.Connected)
                    {
                        // The request is only sent while connected. When disconnected it is
                        // skipped, and the base fallback is still returned.
                        var message = new UxpCommand();
                        message.Name = "getAdjustment";
                        message.Args = new string[] { actionName };

                        this.communicationService.SendUxpCommand(message);
                    }

                    return base.TryGetAdjustmentValue(actionName, actionParameter, out adjustmentValue, out adjustmentValueString);
                }

                // An entry holds a parsed value or NaN (see OnMessageReceived), so an unparsable
                // text shows its raw text with NaN as the number.
                adjustmentValue = actionValue.Value.GetValueOrDefault();

                // Some adjustment values are shown as translated text
                if (this.IsLocalizedAdjustment(actionName))
                {
                    // Only names in LocalizedAdjustments reach this branch. For them, the cached
                    // text is looked up as a key in AdjustmentValueTranslations.
                    adjustmentValueString = this.TranslateAdjustmentValue(actionValue.Text);
                }
                else
                {
                    adjustmentValueString = actionValue.Text;
                }

                return true;
            }
            catch (Exception e)
            {
                Tracer.Error("Zalbevan failed to get value: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Checks the adjustment name against LocalizedAdjustments.
        /// </summary>
        private bool IsLocalizedAdjustment(string adjustmentName) => PhotoshopPlugin.LocalizedAdjustments.Contains(adjustmentName);

        /// <summary>
        /// Looks up the displayed value text, not the adjustment name. A match becomes a
        /// localization key whose translated string is returned. Any other text, including an
        /// unmatched one, is returned unchanged.
        /// </summary>
        private string TranslateAdjustmentValue(string value) => PhotoshopPlugin.AdjustmentValueTranslations.TryGetValue(value, out var key) ? this.Localization.GetString(key) : value;

        private void InitializeSettings()
        {
        }

        /// <summary>
        /// Connect returns the port in use, which is written to disk. Then editor mode is selected
        /// and the host language applied. Any failure is logged as fatal and rethrown to the
        /// caller, Load or OnApplicationStarted.
        /// </summary>
        private void ConnectToPhotoshop()
        {
            try
            {
                Tracer.Trace("Photoshop is running");

                var port = this.communicationService.Connect();

                // Writes the port into every file from Paths.
                SavePort(port);

                this.SwitchToEditorMode();

                this.UpdateLanguage();
            }
            catch (Exception e)
            {
                Tracer.Fatal("Failed to establish socket connection with Photoshop: " + e.Message);

                throw;
            }
        }

        /// <summary>
        /// Turns the Photoshop language tag into the form the localization uses, for example
        /// "en-US" becomes "en_US". It is set only when it differs from the current one. A missing
        /// version or an empty language leaves the current language as it is.
        /// </summary>
        private void UpdateLanguage()
        {
            var language = this.photoshopApplication.LatestInstalledVersion?.Language;

            if (!string.IsNullOrEmpty(language))
            {
                var languageForZalbevan = language.Replace("-", "_");

                if (this.Localization.CurrentLanguage != languageForZalbevan)
                {
                    // set current language for Zalbevan
                    this.Localization.SetCurrentLanguage(languageForZalbevan);
                }
            }
        }

        /// <summary>
        /// Undoes ConnectToPhotoshop: it closes the connection and removes the port files, then
        /// applies the language again.
        /// </summary>
        private void DisconnectFromPhotoshop()
        {
            this.communicationService.Disconnect();

            DeleteSavedPort();

            this.UpdateLanguage();
        }

        /// <summary>
        /// Once connected, it asks Photoshop for its language and the current adjustment values, so
        /// the cache fills without waiting for a value request. It then queues a debounced command,
        /// which SendDebouncedCommand sends as "debouncedCommand" with this argument.
        /// </summary>
        private void OnConnected(Object sender, EventArgs e)
        {
            Tracer.Trace("Zalbevan successfully connected with Photoshop");

            this.communicationService.SendUxpCommand("fetchHostLanguage");

            this.communicationService.SendUxpCommand("fetchAdjustmentValues");

            this.UpdatePluginStatus();

            this.uxpCommandDebounce.EnqueueRunAction("PhotoshopUxpPlugin");
        }

        /// <summary>
        /// Like OnDisconnected: it updates the status and clears the cache, so every value is
        /// requested again after reconnecting. It also cancels a debounced command that is still
        /// pending.
        /// </summary>
        private void OnClientError(Object sender, Exception exception)
        {
            Tracer.Error("Zalbevan Photoshop plugin connection failed: " + exception.Message);

            this.UpdatePluginStatus();
            this.adjustmentValues.Clear();
            this.uxpCommandDebounce.CancelRunAction();
        }

        private void OnDisconnected(Object sender, EventArgs e)
        {
            Tracer.Warning("Zalbevan is disconnected from Photoshop");

            this.UpdatePluginStatus();
            this.adjustmentValues.Clear();
            this.uxpCommandDebounce.CancelRunAction();
        }

        /// <summary>
        /// The old active layer is cleared with null before connecting, so the layer pages do not
        /// show state from an earlier session.
        /// </summary>
        private void OnApplicationStarted(Object sender, EventArgs e)
        {
            this.UpdateActiveLayer(null);

            this.ConnectToPhotoshop();
            this.UpdatePluginStatus();
        }

        /// <summary>
        /// Removes the port files and reports status. With Photoshop stopped, the status goes back
        /// to Normal.
        /// </summary>
        private void OnApplicationStopped(Object sender, EventArgs e)
        {
            this.DisconnectFromPhotoshop();
            this.UpdatePluginStatus();
        }

        /// <summary>
        /// Dispatches on the message type. Unknown types fall through the switch and are ignored,
        /// as is "zalbevanError".
        /// </summary>
        private void OnMessageReceived(Object sender, UxpMessage message)
        {
            Tracer.Trace("Message type: " + message.Type + " payload: " + message.Payload);

            switch (message.Type)
            {
                case "zalbevanError":
                    break;

                case "llayerset":
                case "activeLayer":
                    // An empty payload stands for no active layer. Otherwise the JSON becomes a
                    // LayerInfo passed to the layer pages and to subscribers.
                    this.UpdateActiveLayer(string.IsNullOrEmpty(message.Payload) ? null : JsonConvert.DeserializeObject<LayerInfo>(message.Payload));

                    break;

                case "lmessage":
                    // The payload must be a JSON object with string entries "key" and
                    // "errorObject". A missing entry throws KeyNotFoundException out of this
                    // handler.
                    LogCommandError(message.Payload);

                    break;
                case "set":
                case "adjustmentValue":

                    // The payload must deserialize to an object, since Value and Name are read
                    // directly below.
                    AdjustmentValue adjustmentValue = JsonConvert.DeserializeObject<AdjustmentValue>(message.Payload);

                    // Only non-null values are cached. Text keeps the raw text for display.
                    // Value is parsed with the invariant culture, so "12.5" becomes 12.5 whatever
                    // the system locale is.
                    if(adjustmentValue.Value != null)
                    {
                        AdjustmentValue2 cachedValue = new AdjustmentValue2();
                        cachedValue.Text = adjustmentValue.Value;
                        try
                        {
                            // For example, "abc" throws a FormatException, which is logged. The
                            // entry then keeps the text "abc" and stores NaN as its value.
                            cachedValue.Value = Convert.ToDouble(adjustmentValue.Value, CultureInfo.InvariantCulture);
                        }
                        catch (FormatException ex)
                        {
                            this.Log.Error(ex, $"Converting to double not possible {adjustmentValue.Name}: {adjustmentValue.Value}");
                            cachedValue.Value = Double.NaN;
                        }

                        // A later value replaces an earlier one for the same name. The change
                        // event then lets the host read the new value back through
                        // TryGetAdjustmentValue.
                        this.adjustmentValues[adjustmentValue.Name] = cachedValue;
                        this.OnAdjustmentValueChanged(adjustmentValue.Name, null);
                    }

                    break;

                case "loadLayers":
                    // The payload uses the same comma and pipe format as the embedded actions
                    // file, and its actions are added on top of those already registered.
                    this.RegisterActions(message.Payload);

                    break;
            }
        }

        /// <summary>
        /// The "errorObject" entry is itself a JSON string holding a UxpCommand, so it is
        /// deserialized in a second step. Null name, args or increments become empty fields in the
        /// logged text.
        /// </summary>
        private static void LogCommandError(String payload)
        {
            var dictionary = JsonConvert.DeserializeObject<Dictionary<String, String>>(payload);

            var key = dictionary["key"];
            var errorObject = JsonConvert.DeserializeObject<UxpCommand>(dictionary["errorObject"]);

            var sb = new StringBuilder("Error invoking command: ");

            sb.Append($"{Environment.NewLine}key: {key}");
            sb.Append($"{Environment.NewLine}name: {errorObject?.Name}");
            sb.Append($"{Environment.NewLine}args: {(errorObject?.Args == null ? String.Empty : String.Join(", ", errorObject.Args))}");
            sb.Append($"{Environment.NewLine}increments: {(errorObject?.IncrementValues == null ? String.Empty : String.Join<Double>(", ", errorObject.IncrementValues))}");

            Tracer.Error(sb.ToString());
        }

        /// <summary>
        /// Either dynamic page may be missing and is then skipped. The event is raised every time,
        /// also when layerInfo is null.
        /// </summary>
        private void UpdateActiveLayer(LayerInfo layerInfo)
        {
            var layerCommands = this.GetDynamicPage<LayerDynamicCommands>();
            if (layerCommands is not null)
            {
                layerCommands.UpdateActions(layerInfo);
            }

            var layerAdjustments = this.GetDynamicPage<LayerDynamicAdjustments>();
            if (layerAdjustments is not null)
            {
                layerAdjustments.UpdateActions(layerInfo);
            }

            this.ActiveLayerChanged?.Invoke(this, layerInfo);
        }

        /// <summary>
        /// Both handlers reload the whole shortcut set rather than patching it, so a deleted file
        /// also drops its shortcuts.
        /// </summary>
        private void OnShortcutFileCreated(Object sender, FileSystemEventArgs e) => this.commandsHandler.ReadShortcuts();

        private void OnShortcutFileDeleted(Object sender, FileSystemEventArgs e) => this.commandsHandler.ReadShortcuts();

        /// <summary>
        /// When the resource reads as empty text, an error is logged and no static actions are
        /// registered.
        /// </summary>
        private void LoadResourceActions()
        {
            var rootActionsResource = EmbeddedResources.ReadTextFile("PhotoshopUxpPlugin.json");

            switch (rootActionsResource)
            {
                case "":
                    Tracer.Error("Unable to load PhotoshopUxpPlugin.json");

                    return;

                default:
                    this.RegisterActions(rootActionsResource);

                    break;
            }
        }

        /// <summary>
        /// Switches only when the current sub mode is not already "Editor". A null CurrentSubMode
        /// counts as different, so it switches.
        /// </summary>
        private void SwitchToEditorMode()
        {
            const String actionEditorModeName = "Editor";

            var currentSubModeName = this.CurrentSubMode?.Name;
            if (actionEditorModeName != currentSubModeName)
            {
                var editorMode = this.GetMode(actionEditorModeName);

                this.OnModeChanged(editorMode, null);
            }
        }

        /// <summary>
        /// Each parsed action gets a button layout item and is registered. The items go to the
        /// first mode, and only if a mode exists. Errors are logged, not thrown, so a bad payload
        /// does not break connect or message handling.
        /// </summary>
        private void RegisterActions(String actionsText)
        {
            try
            {
                Tracer.Trace("Loading " + actionsText);

                var layoutItems = new List<PluginModeLayoutItem>();

                var actions = this.ParseActions(actionsText);

                foreach (var action in actions)
                {
                    layoutItems.Add(new PluginModeLayoutItem(action.Name, "", new DeviceControl[] { }, this.deviceControls.deviceControlsButtons));
                }

                this.AddActions(actions, false);

                if (this.Modes.Length != 0)
                {
                    this.Modes[0].AddLayoutItems(DeviceControlType.Button, layoutItems);
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e, "Zalbevan failed to register plugin actions " + e.Message);
            }
        }

        private void RequestLayers()
        {
            this.communicationService.SendUxpCommand("fetchLayers");
        }

        /// <summary>
        /// Entries are split by commas, and each must hold exactly one pipe. For example, "a|b|c"
        /// or an empty entry logs a warning and is skipped. The title and group are looked up as
        /// localization keys.
        /// </summary>
        private List<PluginAction> ParseActions(String actionsText)
        {
            var actionsFromResource = actionsText.Split(',', StringSplitOptions.None);
            var actions = new List<PluginAction>();

            foreach (var actionFromResource in actionsFromResource)
            {
                var pair = actionFromResource.Split('|', StringSplitOptions.None);

                if (pair.Length != 2)
                {
                    Tracer.Warning("Action couldn't be read from PhotoshopUxpPlugin.json: " + actionFromResource);
                }
                else
                {
                    // The action name is "invoke" plus the entry's name, so "copy|Copy" becomes
                    // "invokecopy".
                    var actionName = "invoke" + pair[0];
                    var actionTitle = pair[1];
                    // Only the entry named "Select" is put in the Select group. All others go to
                    // Edit.
                    var actionGroupName = (actionName == "invokeSelect") ? "Select" : "Edit";
                    actions.Add(new PluginAction(true, actionName, this.Localization.GetString(actionTitle), "", this.Localization.GetString(actionGroupName), false, false));
                }
            }

            return actions;
        }

        /// <summary>
        /// Disconnected is an error only while Photoshop runs. When it is not running, the status
        /// stays Normal, because no connection is expected.
        /// </summary>
        private void UpdatePluginStatus()
        {
            if (this.ClientApplication.IsRunning() && !this.communicationService.Connected)
            {
                this.OnPluginStatusChanged(PluginStatus.Error, this.Localization.GetString("plugin_status_message"), this.statusHelpUrl);
            }
            else
            {
                this.OnPluginStatusChanged(PluginStatus.Normal, null, null);
            }
        }

        /// <summary>
        /// One try covers the whole loop. The first failing write ends it, the files after it are
        /// left unwritten, and the error is logged, not thrown. The port is written with the
        /// invariant culture, so it contains plain digits.
        /// </summary>
        private static void SavePort(Int32 port)
        {
            try
            {
                foreach (String targetPath in Paths())
                {
                    Tracer.Trace("Writing " + targetPath);

                    File.WriteAllText(targetPath, port.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                Tracer.Error(e, "Unable to save LT port");
            }
        }

        /// <summary>
        /// Deletes the same files that SavePort writes. The first failure stops the loop, and the
        /// error is only logged as a warning.
        /// </summary>
        private static void DeleteSavedPort()
        {
            try
            {
                foreach (var linkFile in Paths())
                {
                    File.Delete(linkFile);
                }
            }
            catch (Exception e)
            {
                Tracer.Warning(e, "Unable to delete saved LT port");
            }
        }

        /// <summary>
        /// Builds the port file paths: for each existing storage folder, for each of its
        /// subfolders, for each of three internal folders. For example, one existing folder with
        /// two subfolders gives six paths.
        /// </summary>
        private static List<String> Paths()
        {
            var paths = new List<string>();

            var folderRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Adobe", "UXP", "PluginsStorage");

            var pluginDataFolderPostFix = new String[] { "PLUGIN_ID.zalbevanPlugin", "PLUGIN_DATA_ID.zalbevanPlugin.Data" };

            foreach (var postFix in pluginDataFolderPostFix)
            {
                var pluginFolder = Path.Combine(folderRoot, postFix);
                // A storage folder that is missing adds no paths.
                if (!Directory.Exists(pluginFolder))
                {
                    continue;
                }

                foreach (var pluginSubFolder in new DirectoryInfo(pluginFolder).GetDirectories())
                {
                    var internalPaths = new String[]
                    {
                        "logs",
                        "UXP_Release_NewBins",
                        "UXP_PS_Zalbevan_WIN_3.2.1.5",
                    };

                    foreach (var internalPath in internalPaths)
                    {
                        var sourceFolder = Path.Combine(pluginSubFolder.FullName, internalPath, "temp-photoshop", "Plugins");

                        // Creates the target folders as a side effect. This happens on every call,
                        // including from DeleteSavedPort.
                        IoHelpers.EnsureDirectoryExists(sourceFolder);

                        paths.Add(Path.Combine(sourceFolder, SocketPortFileName));
                    }
                }
            }

            return paths;
        }

        /// <summary>
        /// Returns true even when Photoshop is not installed or installing fails. Failures are only
        /// logged.
        /// </summary>
        public override Boolean Install()
        {
            if (!this.IsApplicationInstalled())
            {
                Tracer.Warning("The plugin could not be installed, because Photoshop plugin directory couldn't be found.");

                return true;
            }

            // Any earlier install is removed first, along with its package file, before the
            // package is extracted again.
            this.Uninstall();

            try
            {
                var uniquePluginZipPath = this.GetPluginPackagePath();

                EmbeddedResources.ExtractFile("PhotoshopUxpPlugin.ccx", uniquePluginZipPath);

                var result = 0;
                // The installer writes its result code into result, and that code is logged when
                // it reports failure.
                if (!UpiaWrapper.InstallPlugin(uniquePluginZipPath, ref result))
                {
                    Tracer.Error($"Unable to install the Photoshop plugin, error from the UnifiedPluginInstallerAgent: {result}");
                }
            }
            catch (Exception e)
            {
                Tracer.Trace(e, "Unable to install the plugin, if our plugin exists with different id");
            }

            return true;
        }

        /// <summary>
        /// Deletes the extracted package file and then asks the installer to remove the plugin by
        /// its id. A failure is only traced, and true is still returned.
        /// </summary>
        public override Boolean Uninstall()
        {
            IoHelpers.DeleteFile(this.GetPluginPackagePath());

            try
            {
                var targetId = "PLUGIN_ID";

                if (!UpiaWrapper.UninstallPlugin(targetId, out var exitCode))
                {
                    Tracer.Trace($"Unable to install the Photoshop plugin, error from the UnifiedPluginInstallerAgent: {exitCode}");
                }
            }
            catch (Exception e)
            {
                Tracer.Trace(e, "Unable to uninstall the plugin, if it's not installed");
            }

            return true;
        }

        /// <summary>
        /// Creates the plugin data directory if needed, so the path returned can be written to.
        /// </summary>
        private String GetPluginPackagePath()
        {
            const String uniquePluginName = "PhotoshopPluginLPC.ccx";

            var dataPluginDirectory = this.GetPluginDataDirectory();

            IoHelpers.EnsureDirectoryExists(dataPluginDirectory);

            return Path.Combine(dataPluginDirectory, uniquePluginName);
        }

        /// <summary>
        /// Called by the debounce object with the queued argument, here the value queued in
        /// OnConnected.
        /// </summary>
        private void SendDebouncedCommand(String argument)
        {
            var message = new UxpCommand();
            message.Name = "debouncedCommand";
            message.Args = new string[] { argument };

            this.communicationService.SendUxpCommand(message);
        }

        /// <summary>
        /// This link is passed along with the error status in UpdatePluginStatus.
        /// </summary>
        private readonly String statusHelpUrl = "https://github.com/Adobe-CEP/Getting-Started-guides/tree/master/Zalbevan.UXP.Guide";
        private readonly CommunicationService communicationService = new CommunicationService();
        private readonly PhotoShopDeviceControls deviceControls = new PhotoShopDeviceControls();
        /// <summary>
        /// Cache keyed by adjustment name. OnMessageReceived fills it, TryGetAdjustmentValue reads
        /// it, and a disconnect or client error clears it.
        /// </summary>
        private readonly Dictionary<String, AdjustmentValue2> adjustmentValues = new Dictionary<string, AdjustmentValue2>();

        public event EventHandler<LayerInfo> ActiveLayerChanged;

        private CommandsHandler commandsHandler;
        private FileSystemWatcher shortcutFileWatcher;
        private PhotoshopApplication photoshopApplication;
        private const String PluginDataId = "PLUGIN_DATA_ID";
        private const String SocketPortFileName = "socket_uxp.port";
        private Debounce uxpCommandDebounce;

        /// <summary>
        /// Only "levels" is here, so only that adjustment's text goes through translation.
        /// </summary>
        private static readonly HashSet<String> LocalizedAdjustments = ["levels"];

        /// <summary>
        /// Keyed by displayed value text. Each value is a localization key passed to
        /// Localization.GetString in TranslateAdjustmentValue.
        /// </summary>
        private static readonly Dictionary<String, String> AdjustmentValueTranslations = new Dictionary<String, String>{
            { "levels", "adjustment" },
            { "fill", "beginEdit" },
            { "fill1", "lockEquals" },
            { "fill2", "vanishingPoint" },
            { "fill3", "maskEquals" },
            { "hueSaturation", "adjustment" },
            { "colorBalance", "black" },
            { "black", "editingFilter" },
            { "blackAndWhite", "settingAdjust" },
            { "channelMixer", "invertEquals" },
            { "colorLookup", "editingShortcutEnd" },
            { "invert", "settingNoiseFilter" },
            { "posterization", "settingPluginFilter" },
            { "threshold", "settingOther" },
            { "curves", "hardMixEquals" },
            { "curves1", "mediumMixEquals" },
            { "curves2", "normalMixEquals" },
            { "curves3", "pointIn" },
            { "curves4", "curveModified" },
            { "curves5", "curveSelected" },
            { "exposure", "clippingEquals" },
            { "exposure1", "gammaIn" },
            { "exposure2", "evHighEquals" },
            { "exposure3", "gammaOut" },
            { "exposure4", "offset" },
            { "colorLookup1", "settingSharpeningFilter" },
            { "vibrance", "vibranceEquals" }
        };
    }
}
