/*
 * Starts the EyeX engine and smooths its unfiltered gaze stream into EyeX and EyeY, each the
 * truncated mean of the last ten samples, with LastEye stamped on every update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MainProc
{
    public static class TobiiEyeIntegration
    {
        public static List<int> PrevXs = new List<int>();
        public static List<int> PrevYs = new List<int>();
        public static int EyeX = 0;
        public static int EyeY = 0;
        public static DateTime LastEye;
        static EyeXFramework.EyeXHost _eyeXHost;
        public static void Init()
        {
            // Initialize and start the EyeX engine.
            _eyeXHost = new EyeXFramework.EyeXHost();
            _eyeXHost.Start();
            var gazePointDataStream = _eyeXHost.CreateGazePointDataStream(Tobii.EyeX.Framework.GazePointDataMode.Unfiltered);
            gazePointDataStream.Next += (s, o) =>
            {
                PrevXs.Add((int)o.X);
                PrevYs.Add((int)o.Y);
                // An eleventh sample drops the oldest to keep a ten-sample window; e.g. X values
                // 100..109 followed by 110 leave 101..110, averaging 105.5, stored as 105.
                if (PrevXs.Count > 10)
                {
                    PrevXs.RemoveAt(0);
                    PrevYs.RemoveAt(0);
                }
                // Shared with the WebSocket reply, so the three fields change together.
                lock (PrevXs)
                {
                    EyeX = (int)PrevXs.Average();
                    EyeY = (int)PrevYs.Average();
                    LastEye = DateTime.Now;
                }

            };
        }
    }
}
