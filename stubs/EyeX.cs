// Stand-in for the eye tracker's EyeX engine: each "x,y" line appended to the file EYEX_GAZE names is a sample.
namespace Tobii.EyeX.Framework
{
    public enum GazePointDataMode { Unfiltered }
}

namespace EyeXFramework
{
    public class EyeXHost
    {
        public event EventHandler<(double X, double Y)> Next;

        public void Start()
        {
            var path = Environment.GetEnvironmentVariable("EYEX_GAZE");
            if (path == null)
                return;
            var reader = new StreamReader(new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite));
            reader.BaseStream.Seek(0, SeekOrigin.End);
            Task.Run(async () =>
            {
                while (true)
                {
                    var point = reader.ReadLine()?.Split(',');
                    if (point == null)
                        await Task.Delay(10);
                    else
                        Next?.Invoke(this, (double.Parse(point[0]), double.Parse(point[1])));
                }
            });
        }

        /// <summary>
        /// Ignores the mode and returns the host itself, unlike EyeX, which returns a separate gaze
        /// point data stream object.
        /// </summary>
        public EyeXHost CreateGazePointDataStream(Tobii.EyeX.Framework.GazePointDataMode mode) => this;
    }
}
