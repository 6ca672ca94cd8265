// Stand-in for the device software (the host), which can't be had here. It loads the plug-in as the host does,
// prints what the host would show, and takes typed commands in place of the device's buttons and dials.
// Arguments: the installed editor's name and language (default "Photoshop 2026" "en-US"), or --not-installed.
using Zalbevan;
using Zalbevan.PhotoshopUxpPlugin;

using var application = new PhotoshopApplication();
if (args.FirstOrDefault() != "--not-installed")
{
    application.LatestInstalledVersion = new ClientApplicationVersion
    {
        DisplayName = args.ElementAtOrDefault(0) ?? "Photoshop 2026",
        Language = args.ElementAtOrDefault(1) ?? "en-US"
    };
}

var plugin = new PhotoshopPlugin { ClientApplication = application };
plugin.Load();
Console.WriteLine("[host] plug-in loaded. Commands: run NAME [PARAM] | adjust NAME PARAM DIFF | value NAME | params NAME | actions |"
    + " page CLASS | press CLASS N | turn CLASS N DIFF | install | uninstall | quit");

String line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.SplitCsv(' ').Where(w => w != "").ToArray();
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "run":
                plugin.RunCommand(words[1], words.ElementAtOrDefault(2));
                break;
            case "adjust":
                plugin.ApplyAdjustment(words[1], words[2], Int32.Parse(words[3]));
                break;
            case "value":
                var known = plugin.GetAdjustmentValue(words[1], null, out var value, out var text);
                Console.WriteLine(known ? $"[host] {words[1]} = {value} \"{text}\"" : $"[host] {words[1]}: no value yet");
                break;
            case "params":
                foreach (var parameter in plugin.GetActionParameterValues(words[1]))
                {
                    Console.WriteLine($"[host] {parameter.Name}: {parameter.DisplayName} ({parameter.GroupName})");
                }

                break;
            case "actions":
                plugin.Actions.ForEach(a => Console.WriteLine($"[host] action {a.Name}: {a.DisplayName} ({a.GroupName})"));
                foreach (var mode in plugin.Modes)
                {
                    foreach (var (controlType, items) in mode.LayoutItems)
                    {
                        items.ForEach(i => Console.WriteLine($"[host] mode {mode.Name} {controlType}: {i.ActionName} on {i.AllowedControls.Length} controls"));
                    }
                }

                break;
            case "page":
                var page = Item(words[1]);
                var number = 0;
                foreach (var (kind, name) in page.GetHostActions().ToList())
                {
                    Console.WriteLine($"[host] {++number}. [{kind}] {Describe(page, name)}");
                }

                break;
            case "press":
                var pressed = Item(words[1]);
                pressed.Press(pressed.GetHostActions().ElementAt(Int32.Parse(words[2]) - 1).Name);
                break;
            case "turn":
                var turned = Item(words[1]);
                turned.Turn(turned.GetHostActions().ElementAt(Int32.Parse(words[2]) - 1).Name, Int32.Parse(words[3]));
                break;
            case "install":
                Console.WriteLine($"[host] install: {plugin.Install()}");
                break;
            case "uninstall":
                Console.WriteLine($"[host] uninstall: {plugin.Uninstall()}");
                break;
            default:
                Console.WriteLine("[host] unknown command " + words[0]);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"[host] error: {e.GetType().Name}: {e.Message}");
    }
}

plugin.Unload();

PluginDynamicItem Item(String className) =>
    plugin.DynamicItems.FirstOrDefault(i => i.GetType().Name == className) ?? throw new ArgumentException("No dynamic class " + className);

static String Describe(PluginDynamicItem item, String actionName)
{
    try
    {
        var image = item.GetImage(actionName);
        return $"{item.GetDisplayName(actionName)}" + (image == null ? "" : $" (image {image.Bytes.Length} bytes)");
    }
    catch (Exception e)
    {
        return $"{actionName.Replace('\0', '/')} (display name failed: {e.GetType().Name})";
    }
}
