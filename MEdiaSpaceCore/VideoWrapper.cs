/*
 * A System.Timers.Timer raises Capture on a pool thread at the interval derived from the frame
 * rate; each tick grabs a frame, encodes it as JPEG or PNG with the current settings, sends the
 * bytes if a stream is attached, then passes the bitmap to the handler given at construction.
 * Received byte arrays are decoded and raised as ImageReceived on the caller's thread. The setters
 * only change fields that the next capture reads, and nothing is captured until Start.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Devices;
using GT.Net;

namespace MEdiaSpaceCore
{
    // Takes frames from the camera at a set rate, sends each one encoded on the video stream and
    // hands it to the local handler; decodes the frames that the other side sends.
    public class VideoWrapper
    {
        public delegate void LocalImageSentHandler(Image image);
        public delegate void RemoteImageReceivedHandler(Image image);

        public event RemoteImageReceivedHandler ImageReceived;

        /// <summary>
        /// Found once; the JPEG codec object is needed because the Save overload that takes a
        /// quality parameter requires an explicit encoder.
        /// </summary>
        private static readonly ImageCodecInfo JpegCodec = Array.Find(ImageCodecInfo.GetImageEncoders(),
            delegate (ImageCodecInfo c) { return c.FormatID == ImageFormat.Jpeg.Guid; });

        private readonly Camera _camera = new Camera();
        private readonly System.Timers.Timer _timer = new System.Timers.Timer();
        private readonly LocalImageSentHandler _localImageSent;
        private Constants.VIDEO_PROTOCOLS _protocol;
        private int _compression;
        private IObjectStream _stream;

        public VideoWrapper(Constants.VIDEO_PROTOCOLS protocol, double frameRate, int compression,
            LocalImageSentHandler localImageSent)
        {
            _protocol = protocol;
            _compression = compression;
            _localImageSent = localImageSent;
            _timer.Elapsed += delegate { Capture(); };
            SetFramerate(frameRate);
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void SetStream(IObjectStream stream)
        {
            _stream = stream;
        }

        public void SetFramerate(double frameRate)
        {
            // Interval in milliseconds: 5 frames a second gives 200 ms, 15 gives about 66.7 ms; a
            // negative rate gives a negative interval, which the timer rejects.
            _timer.Interval = 1000.0 / frameRate;
        }

        public void SetVideoProtocol(Constants.VIDEO_PROTOCOLS protocol)
        {
            _protocol = protocol;
        }

        public void SetJPEGCompression(int compression)
        {
            _compression = compression;
        }

        public void HandleIncomingMessage(object message)
        {
            // Image.FromStream detects whether the bytes are JPEG or PNG; the MemoryStream is left
            // open, as GDI+ needs it for the image's lifetime.
            ImageReceived?.Invoke(Image.FromStream(new MemoryStream((byte[])message)));
        }

        private void Capture()
        {
            // A tick that comes while the last frame is still being handled is skipped.
            if (!Monitor.TryEnter(_camera))
            {
                return;
            }
            try
            {
                Bitmap frame = _camera.GrabFrame();
                // Read once into a local so that a SetStream from another thread during the tick
                // can't make the null check and the send see different streams.
                IObjectStream stream = _stream;
                if (stream != null)
                {
                    stream.Send(Encode(frame));
                }
                // The handler runs after the send, on the timer's thread and still inside the
                // camera lock, so a slow handler makes later ticks skip.
                _localImageSent(frame);
            }
            finally
            {
                Monitor.Exit(_camera);
            }
        }

        private byte[] Encode(Image frame)
        {
            MemoryStream data = new MemoryStream();
            if (_protocol == Constants.VIDEO_PROTOCOLS.JPEG)
            {
                EncoderParameters parameters = new EncoderParameters(1);
                // Compression becomes JPEG quality as 100 minus it: compression 20 gives quality
                // 80, compression 50 gives 50.
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)(100 - _compression));
                frame.Save(data, JpegCodec, parameters);
            }
            else
            {
                // PNG is lossless, so the compression setting has no effect here.
                frame.Save(data, ImageFormat.Png);
            }
            return data.ToArray();
        }
    }
}
