// Stand-in for the host's plug-in API (the plug-in base class): the device software ships it, no registry serves it.
// What the host would show (status, values changed, mode) is printed to standard output.
namespace Zalbevan
{
    using System.Reflection;

    using Newtonsoft.Json;

    public abstract class Plugin
    {
        private readonly List<PluginMode> modes = new();

        protected Plugin() => this.Localization = new PluginLocalization(this.GetType().Assembly);

        public String Name => this.GetType().Name;

        // Handed in by the host before Load.
        public ClientApplication ClientApplication { get; internal set; }

        public PluginLocalization Localization { get; }

        public PluginLog Log { get; } = new PluginLog();

        public PluginMode[] Modes => this.modes.ToArray();

        public PluginMode CurrentSubMode { get; private set; }

        internal PluginStatus Status { get; private set; }

        internal List<PluginAction> Actions { get; } = new();

        internal List<PluginDynamicItem> DynamicItems { get; } = new();

        internal event EventHandler<String> AdjustmentValueChanged;

        // Creates every dynamic command, folder and page of the plug-in's assembly, hands each the plug-in and loads it.
        public virtual void Load()
        {
            foreach (var type in this.GetType().Assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(PluginDynamicItem))))
            {
                var item = (PluginDynamicItem)Activator.CreateInstance(type);
                item.Plugin = this;
                if (item.LoadItem())
                {
                    this.DynamicItems.Add(item);
                }
            }
        }

        public virtual void Unload() => this.DynamicItems.ForEach(item => item.UnloadItem());

        public virtual Boolean Install() => true;

        public virtual Boolean Uninstall() => true;

        public virtual void RunCommand(String commandName, String parameter)
        {
        }

        public virtual void ApplyAdjustment(String adjustmentName, String parameter, Int32 diff)
        {
        }

        public virtual PluginActionParameter[] GetActionParameterValues(String actionName) => null;

        internal Boolean GetAdjustmentValue(String actionName, String actionParameter, out Double value, out String valueString) =>
            this.TryGetAdjustmentValue(actionName, actionParameter, out value, out valueString);

        protected virtual Boolean TryGetAdjustmentValue(String actionName, String actionParameter, out Double adjustmentValue, out String adjustmentValueString)
        {
            adjustmentValue = 0;
            adjustmentValueString = null;
            return false;
        }

        // Replaces actions of the same name; replaceAll drops every earlier action first.
        protected void AddActions(List<PluginAction> actions, Boolean replaceAll)
        {
            if (replaceAll)
            {
                this.Actions.Clear();
            }

            this.Actions.RemoveAll(a => actions.Any(n => n.Name == a.Name));
            this.Actions.AddRange(actions);
        }

        // The mode of that name, made the first time it is asked for.
        protected PluginMode GetMode(String name)
        {
            var mode = this.modes.FirstOrDefault(m => m.Name == name);
            if (mode == null)
            {
                this.modes.Add(mode = new PluginMode(name));
            }

            return mode;
        }

        protected void OnModeChanged(PluginMode mode, Object state)
        {
            this.CurrentSubMode = mode;
            Console.WriteLine($"[host] mode: {mode?.Name}");
        }

        protected void OnPluginStatusChanged(PluginStatus status, String message, String helpUrl)
        {
            this.Status = status;
            Console.WriteLine($"[host] status: {status} {message} {helpUrl}".TrimEnd());
        }

        protected void OnAdjustmentValueChanged(String actionName, String actionParameter)
        {
            Console.WriteLine($"[host] value changed: {actionName}");
            this.AdjustmentValueChanged?.Invoke(this, actionName);
        }

        protected T GetDynamicPage<T>() where T : PluginDynamicItem => this.DynamicItems.OfType<T>().FirstOrDefault();

        protected Boolean IsApplicationInstalled() => this.ClientApplication?.LatestInstalledVersion != null;

        protected String GetPluginDataDirectory() =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalbevan", "PluginData", this.Name);
    }

    // Texts of the plug-in's embedded Localization.<language>.json resources, each a JSON object of key and text.
    public class PluginLocalization
    {
        private readonly Assembly assembly;
        private Dictionary<String, String> texts;

        internal PluginLocalization(Assembly assembly) => this.assembly = assembly;

        public String CurrentLanguage { get; private set; } = "en_US";

        public void SetCurrentLanguage(String language)
        {
            this.CurrentLanguage = language;
            this.texts = null;
        }

        // A language without texts falls back to en_US, and a key without a text stands for itself.
        public String GetString(String key)
        {
            if (this.texts == null)
            {
                using var stream = EmbeddedResources.Open(this.assembly, $"Localization.{this.CurrentLanguage}.json")
                    ?? EmbeddedResources.Open(this.assembly, "Localization.en_US.json");
                this.texts = stream == null ? new() : JsonConvert.DeserializeObject<Dictionary<String, String>>(new StreamReader(stream).ReadToEnd());
            }

            return key != null && this.texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
