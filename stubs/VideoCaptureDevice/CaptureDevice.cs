// Stand-in for the camera (a video capture device), which these machines lack: opening it answers
// that there is no camera, so the caller shows that instead of a picture.
using System.Windows.Media;

namespace VideoCaptureDevice
{
    public class CaptureDevice
    {
        private CaptureDevice()
        {
        }

        /// <summary>
        /// Opens the first camera attached; null when there is none, as on these machines.
        /// </summary>
        public static CaptureDevice OpenDefault()
        {
            return null;
        }

        /// <summary>
        /// The camera's live picture.
        /// </summary>
        public ImageSource Picture { get; private set; }
    }
}
