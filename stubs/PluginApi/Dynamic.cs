// Stand-in for the host's plug-in API (dynamic commands, folders and pages): the device software ships it, no registry serves it.
// An action name made for parameter p is "<class>|command|p" or "<class>|adjustment|p"; using it hands p back to the class.
// A plug-in action named by ActionString is "<plug-in>|action|<action>[|<parameter>]"; using it runs Plugin.RunCommand.
namespace Zalbevan
{
    public static class ActionString
    {
        public static String ToString(String pluginName, String actionName, String actionParameter) =>
            $"{pluginName}|action|{actionName}" + (actionParameter == null ? "" : "|" + actionParameter);
    }

    public abstract class PluginDynamicItem
    {
        public Plugin Plugin { get; internal set; }

        public String DisplayName { get; set; }

        public String GroupName { get; set; }

        protected String CreateCommandName(String actionParameter) => $"{this.GetType().Name}|command|{actionParameter}";

        protected String CreateAdjustmentName(String actionParameter) => $"{this.GetType().Name}|adjustment|{actionParameter}";

        internal abstract Boolean LoadItem();

        internal virtual void UnloadItem()
        {
        }

        // Every action the host lists for this class, with the kind of control it is on.
        internal abstract IEnumerable<(String Kind, String Name)> GetHostActions();

        internal abstract void RunCommandFromHost(String actionParameter);

        internal abstract void ApplyAdjustmentFromHost(String actionParameter, Int32 diff);

        internal abstract String GetDisplayNameFromHost(String actionParameter, Boolean adjustment);

        internal virtual BitmapImage GetImageFromHost(String actionParameter) => null;

        internal void Press(String actionName)
        {
            var parts = actionName.Split('|', 3);
            if (parts[1] == "action")
            {
                var action = parts[2].Split('|', 2);
                this.Plugin.RunCommand(action[0], action.Length > 1 ? action[1] : null);
            }
            else
            {
                this.RunCommandFromHost(parts[2]);
            }
        }

        internal void Turn(String actionName, Int32 diff)
        {
            var parts = actionName.Split('|', 3);
            if (parts[1] == "action")
            {
                var action = parts[2].Split('|', 2);
                this.Plugin.ApplyAdjustment(action[0], action.Length > 1 ? action[1] : null, diff);
            }
            else
            {
                this.ApplyAdjustmentFromHost(parts[2], diff);
            }
        }

        internal String GetDisplayName(String actionName)
        {
            var parts = actionName.Split('|', 3);
            return parts[1] == "action" ? parts[2] : this.GetDisplayNameFromHost(parts[2], parts[1] == "adjustment");
        }

        internal BitmapImage GetImage(String actionName)
        {
            var parts = actionName.Split('|', 3);
            return this.GetImageFromHost(parts[1] == "action" ? null : parts[2]);
        }

        protected void ActionsChanged() => Console.WriteLine($"[host] actions changed: {this.DisplayName ?? this.GetType().Name}");
    }

    public class PluginDynamicFolder : PluginDynamicItem
    {
        public DeviceType SupportedDevices { get; set; }

        public virtual Boolean Load() => true;

        public virtual Boolean Unload() => true;

        public virtual IEnumerable<String> GetButtonPressActionNames(DeviceType deviceType) => Enumerable.Empty<String>();

        public virtual IEnumerable<String> GetEncoderPressActionNames(DeviceType deviceType) => Enumerable.Empty<String>();

        public virtual IEnumerable<String> GetEncoderRotateActionNames(DeviceType deviceType) => Enumerable.Empty<String>();

        public virtual BitmapImage GetButtonImage(PluginImageSize imageSize) => null;

        public virtual void RunCommand(String actionParameter)
        {
        }

        public virtual void ApplyAdjustment(String actionParameter, Int32 diff)
        {
        }

        public virtual String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize) => actionParameter;

        public virtual String GetAdjustmentDisplayName(String actionParameter, PluginImageSize imageSize) => actionParameter;

        protected void ButtonActionNamesChanged() => this.ActionsChanged();

        protected void EncoderActionNamesChanged() => this.ActionsChanged();

        internal override Boolean LoadItem() => this.Load();

        internal override void UnloadItem() => this.Unload();

        internal override IEnumerable<(String Kind, String Name)> GetHostActions() =>
            this.GetButtonPressActionNames(DeviceType.All).Select(n => ("button", n))
                .Concat(this.GetEncoderPressActionNames(DeviceType.All).Select(n => ("encoder press", n)))
                .Concat(this.GetEncoderRotateActionNames(DeviceType.All).Select(n => ("encoder rotate", n)));

        internal override void RunCommandFromHost(String actionParameter) => this.RunCommand(actionParameter);

        internal override void ApplyAdjustmentFromHost(String actionParameter, Int32 diff) => this.ApplyAdjustment(actionParameter, diff);

        internal override String GetDisplayNameFromHost(String actionParameter, Boolean adjustment) =>
            adjustment ? this.GetAdjustmentDisplayName(actionParameter, PluginImageSize.Width90) : this.GetCommandDisplayName(actionParameter, PluginImageSize.Width90);

        internal override BitmapImage GetImageFromHost(String actionParameter) => this.GetButtonImage(PluginImageSize.Width90);
    }

    public class PluginDynamicCommand : PluginDynamicItem
    {
        private readonly List<PluginActionParameter> parameters = new();

        public PluginDynamicCommand(DeviceType supportedDevices)
        {
        }

        protected virtual Boolean OnLoad() => true;

        protected virtual void RunCommand(String actionParameter)
        {
        }

        protected virtual BitmapImage GetCommandImage(String actionParameter, PluginImageSize imageSize) => null;

        protected void AddParameter(String actionParameter, String name, String groupName) =>
            this.parameters.Add(new PluginActionParameter(actionParameter, name, groupName));

        internal override Boolean LoadItem() => this.OnLoad();

        internal override IEnumerable<(String Kind, String Name)> GetHostActions() =>
            this.parameters.Select(p => ("command", this.CreateCommandName(p.Name)));

        internal override void RunCommandFromHost(String actionParameter) => this.RunCommand(actionParameter);

        internal override void ApplyAdjustmentFromHost(String actionParameter, Int32 diff) =>
            throw new InvalidOperationException("A dynamic command has no adjustment");

        internal override String GetDisplayNameFromHost(String actionParameter, Boolean adjustment) =>
            this.parameters.First(p => p.Name == actionParameter).DisplayName;

        internal override BitmapImage GetImageFromHost(String actionParameter) => this.GetCommandImage(actionParameter, PluginImageSize.Width90);
    }

    public class PluginDynamicButtonPage : PluginDynamicItem
    {
        public PluginDynamicButtonPage(String displayName, String description) => this.DisplayName = displayName;

        protected virtual IEnumerable<String> GetActions(DeviceControlActionType controlActionType) => Enumerable.Empty<String>();

        protected virtual void RunCommand(String actionParameter)
        {
        }

        protected virtual String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize) => actionParameter;

        protected String CreateCommandString(String actionParameter) => this.CreateCommandName(actionParameter);

        protected void OnActionsChanged() => this.ActionsChanged();

        internal override Boolean LoadItem() => true;

        internal override IEnumerable<(String Kind, String Name)> GetHostActions() =>
            this.GetActions(DeviceControlActionType.ButtonPress).Select(n => ("command", n));

        internal override void RunCommandFromHost(String actionParameter) => this.RunCommand(actionParameter);

        internal override void ApplyAdjustmentFromHost(String actionParameter, Int32 diff) =>
            throw new InvalidOperationException("A button page has no adjustment");

        internal override String GetDisplayNameFromHost(String actionParameter, Boolean adjustment) =>
            this.GetCommandDisplayName(actionParameter, PluginImageSize.Width90);
    }

    public class PluginDynamicEncoderPage : PluginDynamicButtonPage
    {
        public PluginDynamicEncoderPage(String displayName, String description) : base(displayName, description)
        {
        }

        protected virtual void ApplyAdjustment(String actionParameter, Int32 diff)
        {
        }

        protected virtual String GetAdjustmentDisplayName(String actionParameter, PluginImageSize imageSize) => actionParameter;

        protected String CreateAdjustmentString(String actionParameter) => this.CreateAdjustmentName(actionParameter);

        internal override IEnumerable<(String Kind, String Name)> GetHostActions() =>
            base.GetHostActions().Concat(this.GetActions(DeviceControlActionType.DialRotate).Select(n => ("adjustment", n)));

        internal override void ApplyAdjustmentFromHost(String actionParameter, Int32 diff) => this.ApplyAdjustment(actionParameter, diff);

        internal override String GetDisplayNameFromHost(String actionParameter, Boolean adjustment) =>
            adjustment ? this.GetAdjustmentDisplayName(actionParameter, PluginImageSize.Width90) : base.GetDisplayNameFromHost(actionParameter, false);
    }
}
