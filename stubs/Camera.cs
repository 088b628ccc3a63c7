// Stand-in for the webcam, a device that can't be reached here. Each frame it gives is a
// generated picture with a frame counter and the time drawn on it, so a running preview can be seen.
using System;
using System.Drawing;

namespace Devices
{
    public class Camera
    {
        private int _frameCount = 0;

        public Bitmap GrabFrame()
        {
            using (Bitmap frame = new Bitmap(320, 240))
            {
                using (Graphics graphics = Graphics.FromImage(frame))
                {
                    graphics.Clear(Color.FromArgb(40, 60, (_frameCount * 8) % 256));
                    graphics.DrawString("Frame " + _frameCount++ + "  " + DateTime.Now.ToLongTimeString(),
                        SystemFonts.DefaultFont, Brushes.White, 60, 110);
                }
                // A copy, as libgdiplus does not flip a bitmap that a Graphics has drawn on in place.
                return (Bitmap)frame.Clone();
            }
        }
    }
}
