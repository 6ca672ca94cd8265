// Stand-in for the image editor and its extension, which can't be had here. It runs under the editor's process
// name, so the host sees the editor running; it makes its plug-in storage folder, waits for the port the plug-in
// writes there, connects, prints every command it receives and sends each typed line "TYPE PAYLOAD" as a message.
// It connects with the framework's own client: websocket-sharp's client calls Delegate.BeginInvoke, which this
// runtime doesn't support, when a message arrives while it is still opening.
using System.Net.WebSockets;
using System.Text;

using Newtonsoft.Json;

var storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
    "Adobe", "UXP", "PluginsStorage", "PLUGIN_ID.zalbevanPlugin", "Editor");
Directory.CreateDirectory(storage);
var portFile = Path.Combine(storage, "logs", "temp-photoshop", "Plugins", "socket_uxp.port");
Console.WriteLine("[editor] running; waiting for " + portFile);

ClientWebSocket socket = null;
_ = Task.Run(async () =>
{
    String triedPort = null;
    while (true)
    {
        var port = File.Exists(portFile) ? File.ReadAllText(portFile).Trim() : null;
        if (port != null && port != triedPort)
        {
            triedPort = port;
            try
            {
                socket = new ClientWebSocket();
                await socket.ConnectAsync(new Uri($"ws://127.0.0.1:{port}/wrapper"), CancellationToken.None);
                Console.WriteLine($"[editor] connected to port {port}");
                var buffer = new Byte[65536];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        Console.WriteLine("[editor] received " + Encoding.UTF8.GetString(message.ToArray()));
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[editor] connection failed: " + e.Message);
            }

            Console.WriteLine("[editor] disconnected");
        }

        await Task.Delay(500);
    }
});

String line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().Split(' ', 2);
    if (parts[0] == "")
    {
        continue;
    }

    if (socket?.State == WebSocketState.Open)
    {
        var json = JsonConvert.SerializeObject(new { type = parts[0], payload = parts.ElementAtOrDefault(1) ?? "" });
        await socket.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None);
    }
    else
    {
        Console.WriteLine("[editor] not connected");
    }
}
