/*
 * Serves the latest averaged gaze point over a WebSocket on port 9000, answering each message with
 * "x,y", or "null" when the last sample is over 500 ms old.
 */
using Fleck;
using System;

namespace MainProc
{
    class Program
    {
        static void Main(string[] args)
        {
            var server = new WebSocketServer("ws://0.0.0.0:9000");
            TobiiEyeIntegration.Init();
            server.Start(socket =>
            {
                socket.OnOpen = () => Console.WriteLine("Connection initialized");
                socket.OnClose = () => Console.WriteLine("Connection closed");
                socket.OnMessage = msg =>
                {
                    // Locks the same list the gaze handler locks, so the coordinates and their
                    // timestamp are read together.
                    lock (TobiiEyeIntegration.PrevXs)
                        if (DateTime.Now.Subtract(TobiiEyeIntegration.LastEye).TotalMilliseconds < 500)
                            socket.Send($"{TobiiEyeIntegration.EyeX},{TobiiEyeIntegration.EyeY}");
                        else
                            socket.Send("null");
                };
            });
            Console.ReadLine();
            server.Dispose();
        }
    }
}
