/*
 * Runs the built program, feeds it gaze lines through a temp file, queries averages over a
 * WebSocket on port 9000, then stops it with Enter.
 */
using System.Diagnostics;
using System.Net.WebSockets;
using System.Text;
using Xunit;

public class ProgramTests
{
    [Fact]
    public async Task ServesGazeAverageThenNullAndStopsOnEnter()
    {
        var gaze = Path.GetTempFileName();
        var start = new ProcessStartInfo("dotnet", "Program.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["EYEX_GAZE"] = gaze;
        var program = Process.Start(start);
        var socket = new ClientWebSocket();
        while (socket.State != WebSocketState.Open)
            try { await socket.ConnectAsync(new Uri("ws://127.0.0.1:9000"), default); }
            catch { socket = new(); await Task.Delay(100); }
        async Task<string> Ask()
        {
            await socket.SendAsync(Encoding.UTF8.GetBytes("?"), WebSocketMessageType.Text, true, default);
            var buffer = new byte[64];
            return Encoding.UTF8.GetString(buffer, 0, (await socket.ReceiveAsync(buffer, default)).Count);
        }
        // Appended only once connected, because the stub tracker skips lines already in the file
        // when it starts.
        for (var i = 1; i <= 12; i++)
            File.AppendAllText(gaze, $"{i * 10},{i}\n");
        string answer;
        // Polls up to 5001 times while samples arrive; 75 is the mean x of the last ten samples,
        // 30 to 120.
        for (var i = 0; (answer = await Ask()) != "75,7" && i < 5000; i++) { }
        Assert.Equal("75,7", answer);
        await Task.Delay(600);
        Assert.Equal("null", await Ask());
        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
        program.StandardInput.WriteLine();
        Assert.Equal("Connection initialized\nConnection closed\n", await program.StandardOutput.ReadToEndAsync());
    }
}
