// Stand-in for Fleck, which no registry here serves.
using System.Net;
using System.Net.WebSockets;
using System.Text;

namespace Fleck;

public class WebSocketConnection
{
    public Action OnOpen, OnClose;
    public Action<string> OnMessage;
    public WebSocket Socket;

    public Task Send(string message) => Socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default);
}

public class WebSocketServer
{
    readonly HttpListener _listener = new();

    public WebSocketServer(string location) => _listener.Prefixes.Add($"http://*:{new Uri(location).Port}/");

    public void Start(Action<WebSocketConnection> config)
    {
        _listener.Start();
        Task.Run(async () =>
        {
            while (true)
                _ = Serve(await _listener.GetContextAsync(), config);
        });
    }

    static async Task Serve(HttpListenerContext context, Action<WebSocketConnection> config)
    {
        var connection = new WebSocketConnection { Socket = (await context.AcceptWebSocketAsync(null)).WebSocket };
        config(connection);
        connection.OnOpen();
        var buffer = new byte[4096];
        try
        {
            WebSocketReceiveResult result;
            // Hands each receive of up to 4096 bytes to OnMessage and ignores EndOfMessage, unlike
            // Fleck, which delivers whole messages.
            while ((result = await connection.Socket.ReceiveAsync(buffer, default)).MessageType != WebSocketMessageType.Close)
                connection.OnMessage(Encoding.UTF8.GetString(buffer, 0, result.Count));
            await connection.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
        }
        catch { }
        connection.OnClose();
    }

    public void Dispose() => _listener.Close();
}
