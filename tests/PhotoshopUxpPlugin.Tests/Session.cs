using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.WebSockets;
using System.Text;

using Newtonsoft.Json;

using Xunit;

using Zalbevan;
using Zalbevan.PhotoshopUxpPlugin;

// The tests share the port files and the editor's process name: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhotoshopUxpPlugin.Tests;

/// <summary>
/// The plug-in loaded as the host loads it, a process under the editor's name in the editor's
/// place while it runs, and a WebSocket client in the place of the editor's extension.
/// </summary>
public sealed class Session : IDisposable
{
    public const String EditorName = "Photoshop Tests";

    private static readonly String CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
    private static readonly String Storage = Path.Combine(CommonData, "Adobe", "UXP", "PluginsStorage", "PLUGIN_ID.zalbevanPlugin", "Tests");
    public static readonly String PortFile = Path.Combine(Storage, "logs", "temp-photoshop", "Plugins", "socket_uxp.port");
    private static readonly String EditorPath = Path.Combine(Path.GetTempPath(), "photoshop-tests", PluginPrivateData.PhotoshopExec);
    public static readonly String SettingsDirectory = Path.Combine(CommonData, "Adobe", EditorName, EditorName + " Settings");

    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new();
    private readonly BlockingCollection<UxpCommand> received = new();
    private ClientWebSocket client = new();
    private Process editor;
    private Int32 barrier;

    public Session(Boolean editorRunning = true, Boolean installed = true, String language = "en-US")
    {
        Console.SetOut(TextWriter.Synchronized(this.output));
        // An editor left running by an aborted run would count as running.
        foreach (var process in Process.GetProcessesByName(PluginPrivateData.PhotoshopExec).Where(p => p.MainModule?.FileName == EditorPath))
        {
            process.Kill();
            process.WaitForExit();
        }

        Directory.CreateDirectory(Storage);
        if (editorRunning)
        {
            this.StartEditor();
        }

        this.Application = new PhotoshopApplication();
        if (installed)
        {
            this.Application.LatestInstalledVersion = new ClientApplicationVersion { DisplayName = EditorName, Language = language };
        }

        this.Plugin = new PhotoshopPlugin { ClientApplication = this.Application };
        this.Plugin.Load();
    }

    public PhotoshopApplication Application { get; }

    public PhotoshopPlugin Plugin { get; }

    public String Output => this.output.ToString();

    public Boolean ClientOpen => this.client.State == WebSocketState.Open;

    // A copy of a system program, run under the editor's executable name.
    public void StartEditor()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(EditorPath));
        if (!File.Exists(EditorPath))
        {
            File.Copy("/bin/sleep", EditorPath);
        }

        this.editor = Process.Start(EditorPath, "600");
    }

    public void StopEditor()
    {
        this.editor?.Kill();
        this.editor?.WaitForExit();
        this.editor = null;
    }

    // Connects as the editor's extension does, reading the port the plug-in wrote.
    public void Connect()
    {
        this.client = new ClientWebSocket();
        this.client.ConnectAsync(new Uri($"ws://127.0.0.1:{File.ReadAllText(PortFile)}/wrapper"), CancellationToken.None).Wait();
        Task.Run(this.Receive);
    }

    // Connects and takes the three commands sent on connecting, so that the plug-in is ready.
    public void ConnectReady()
    {
        this.Connect();
        this.Expect("fetchHostLanguage");
        this.Expect("fetchAdjustmentValues");
        this.Expect("debouncedCommand", "PhotoshopUxpPlugin");
    }

    public void Close() => this.client.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();

    public void Send(String type, String payload)
    {
        var json = JsonConvert.SerializeObject(new UxpMessage { Type = type, Payload = payload });
        this.client.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
    }

    // Sends a layer as an activeLayer message and waits until the plug-in has taken it.
    public void SendLayer(String layerInfo)
    {
        this.Send("activeLayer", layerInfo);
        this.Sync();
    }

    // The plug-in takes messages in order: once a value sent after them is cached, they have been taken.
    public void Sync()
    {
        var name = "sync" + ++this.barrier;
        using var changed = new ManualResetEventSlim();
        EventHandler<String> handler = (_, n) => { if (n == name) changed.Set(); };
        this.Plugin.AdjustmentValueChanged += handler;
        this.Send("adjustmentValue", JsonConvert.SerializeObject(new AdjustmentValue { Name = name, Value = "0" }));
        Assert.True(changed.Wait(5000), "the plug-in took no message");
        this.Plugin.AdjustmentValueChanged -= handler;
    }

    public UxpCommand Next()
    {
        Assert.True(this.received.TryTake(out var command, 5000), "the editor received no command");
        return command;
    }

    // The next command the editor receives has this name and these arguments.
    public UxpCommand Expect(String name, params String[] args)
    {
        var command = this.Next();
        Assert.Equal(name, command.Name);
        if (args.Length > 0)
        {
            Assert.Equal(args, command.Args);
        }

        return command;
    }

    // Nothing was sent: the next command is the one a request for an unknown value makes.
    public void ExpectNothingSent()
    {
        this.Plugin.GetAdjustmentValue("nothingSent", null, out _, out _);
        this.Expect("getAdjustment", "nothingSent");
    }

    public PluginDynamicItem Item<T>() => this.Plugin.DynamicItems.OfType<T>().Cast<PluginDynamicItem>().Single();

    public List<String> DisplayNames<T>(String kind)
    {
        var item = this.Item<T>();
        return item.GetHostActions().Where(a => a.Kind == kind).Select(a => item.GetDisplayName(a.Name)).ToList();
    }

    public String Action<T>(String kind, String displayName)
    {
        var item = this.Item<T>();
        return item.GetHostActions().First(a => a.Kind == kind && item.GetDisplayName(a.Name) == displayName).Name;
    }

    public void Press<T>(String kind, String displayName) => this.Item<T>().Press(this.Action<T>(kind, displayName));

    public void Turn<T>(String kind, String displayName, Int32 diff) => this.Item<T>().Turn(this.Action<T>(kind, displayName), diff);

    public static void Eventually(Func<Boolean> condition, String what)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.ElapsedMilliseconds < 5000, what);
            Thread.Sleep(50);
        }
    }

    public void Dispose()
    {
        this.Plugin.Unload();
        this.Application.Dispose();
        this.StopEditor();
        this.client.Dispose();
        Console.SetOut(this.console);
        if (Directory.Exists(SettingsDirectory))
        {
            Directory.Delete(SettingsDirectory, true);
        }
    }

    private async Task Receive()
    {
        var buffer = new Byte[65536];
        var message = new MemoryStream();
        try
        {
            while (true)
            {
                var result = await this.client.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }

                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    this.received.Add(JsonConvert.DeserializeObject<UxpCommand>(Encoding.UTF8.GetString(message.ToArray())));
                    message.SetLength(0);
                }
            }
        }
        catch (WebSocketException)
        {
        }
    }
}
