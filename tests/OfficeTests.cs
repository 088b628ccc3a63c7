/*
 * Drives the shared office window through OfficeFixture, one test at a time, reading controls on
 * the UI thread and calling private handlers by name. Tests that need the remote side open a Home
 * in a using block, so the office is back to its not-connected state when the next test starts.
 * home.Until is used where Home must receive messages while waiting; OfficeFixture.Until where
 * only office state changes. Board is the office's private interface kit, which tests plug in,
 * unplug and set inputs on. Several checks rely on the office handling values in order, so a later
 * message showing proves an earlier value was handled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GroupLab.SharedPhidgets;
using Xunit;

namespace Tests
{
    public class OfficeTests : IClassFixture<OfficeFixture>
    {
        private readonly OfficeFixture _office;

        public OfficeTests(OfficeFixture office)
        {
            _office = office;
        }

        private InterfaceKit Board
        {
            // Read afresh on each use from the office's _interfaceKit field.
            get { return (InterfaceKit)OfficeFixture.Get(_office.Form, "_interfaceKit"); }
        }

        private void Type(string text)
        {
            _office.Ui(() => _office.Control<TextBox>("chatInputBox").Text = text);
            // Calls the key-up handler with Enter directly; this is what sends the line, as
            // ChatReachesBothSides shows.
            _office.Call("chatInputBox_KeyUp", _office.Form, new KeyEventArgs(Keys.Enter));
        }

        [Fact]
        public void WindowOpensNotConnected()
        {
            Assert.Equal("MEdia Space (Office)", _office.Ui(() => _office.Form.Text));
            // Passes only if any earlier test's Home has left, since the window is shared.
            Assert.Equal("(not connected)", _office.Text("statusLabel"));
            Assert.False(_office.Enabled("phoneButton"));
            Assert.False(_office.Enabled("documentButton"));
            Assert.False(_office.PhoneIsRed());
        }

        [Fact]
        public void DraggingPreviewMovesItAndStopsInsideIncomingVideo()
        {
            Func<Point> location = () => (Point)_office.Ui(() => _office.Control<PictureBox>("outgoingPictureBox").Location);
            Action<string, int, int> mouse = (handler, x, y) => _office.Call(handler, _office.Form, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            _office.Ui(() => _office.Control<PictureBox>("outgoingPictureBox").Location = new Point(300, 300));

            mouse("outgoingPictureBox_MouseDown", 10, 10);
            mouse("outgoingPictureBox_MouseMove", 25, 4);
            // The press at (10, 10) and move to (25, 4) give an offset of (15, -6), so (300, 300)
            // becomes (315, 294).
            Assert.Equal(new Point(315, 294), location());
            // The preview stays 5 px inside the incoming video, whose size follows the form's scaling.
            Rectangle video = (Rectangle)_office.Ui(() => _office.Control<PictureBox>("incomingPictureBox").Bounds);
            Size size = (Size)_office.Ui(() => _office.Control<PictureBox>("outgoingPictureBox").Size);
            // The bottom-right limit: with the video's Right at 640 and a preview 160 wide, x is
            // 640 - 5 - 160 = 475.
            Point lowest = new Point(video.Right - 5 - size.Width, video.Bottom - 5 - size.Height);
            // A move far past the top-left is held at 5 px inside the video's corner.
            mouse("outgoingPictureBox_MouseMove", -2000, -2000);
            Assert.Equal(new Point(video.Left + 5, video.Top + 5), location());
            mouse("outgoingPictureBox_MouseMove", 2000, 2000);
            Assert.Equal(lowest, location());
            mouse("outgoingPictureBox_MouseUp", 2000, 2000);
            // After MouseUp, moves no longer shift the preview.
            mouse("outgoingPictureBox_MouseMove", 0, 0);
            Assert.Equal(lowest, location());
        }

        [Fact]
        public void HomeJoinsAndLeaves()
        {
            using (new Home(_office))
            {
                Assert.Equal("Jordan's Home Office", _office.Text("statusLabel"));
                Assert.Contains("MEdiaSpace: The remote client has connected successfully." + Environment.NewLine, _office.Text("chatOutputBox"));
                Assert.True(_office.Enabled("phoneButton"));
            }
            Assert.Equal("(not connected)", _office.Text("statusLabel"));
            // The whole chat box must equal the disconnect line, so the connect line written
            // earlier must be gone.
            Assert.Equal("MEdia Space: The remote client has disconnected" + Environment.NewLine, _office.Text("chatOutputBox"));
            Assert.False(_office.Enabled("phoneButton"));
        }

        [Fact]
        public void ChatReachesBothSides()
        {
            using (Home home = new Home(_office))
            {
                List<string> heard = new List<string>();
                // Records each office message Home receives, so two equal messages in a row must
                // both arrive.
                home.Variables.OfficeMessageChanged += heard.Add;
                Type("hello");
                Type("hello");
                Assert.True(home.Until(() => heard.Count == 2));
                Assert.Equal(new[] { "hello", "hello" }, heard);
                string chat = _office.Text("chatOutputBox");
                // Splits on '\n' and trims to drop the '\r' of each line.
                Assert.Equal(2, chat.Split('\n').Count(line => line.Trim() == "Office: hello"));

                // Clearing first and then setting "hi" must add just one "Home: hi" line, so the
                // null adds nothing to the chat.
                home.Variables.homeMessage = null;
                home.Variables.homeMessage = "hi";
                // Waits for the chat box to grow past its saved length.
                Assert.True(home.Until(() => _office.Text("chatOutputBox").Length > chat.Length));
                Assert.Equal(chat + "Home: hi" + Environment.NewLine, _office.Text("chatOutputBox"));
            }
        }

        [Fact]
        public void StatusFollowsHomeStatus()
        {
            using (Home home = new Home(_office))
            {
                home.Variables.homeStatus = "Out for lunch";
                Assert.True(home.Until(() => _office.Text("statusLabel") == "Out for lunch"));
                home.Variables.homeStatus = null;
                // A null status must reach the office's Variables as null.
                Assert.True(home.Until(() => _office.Variables.homeStatus == null));
            }
        }

        [Fact]
        public void HomeChangesOfficeVideoSettings()
        {
            using (Home home = new Home(_office))
            {
                object videoWrapper = OfficeFixture.Get(_office.Form, "_videoWrapper");
                home.Variables.officeCompression = 80;
                home.Variables.officeFrameRateSlow = 2;
                // A slow rate of 2 frames a second gives an interval of 1000 / 2 = 500 ms.
                Assert.True(home.Until(() => (_office.VideoInterval() == 500) &&
                    ((int)OfficeFixture.Get(videoWrapper, "_compression") == 80)));
            }
        }

        [Fact]
        public void VideoFramesGoBothWays()
        {
            // The office's own preview must have a frame before Home joins.
            Assert.True(OfficeFixture.Until(() => _office.Ui(() => _office.Control<PictureBox>("outgoingPictureBox").Image) != null));
            using (Home home = new Home(_office))
            {
                MemoryStream frame = new MemoryStream();
                new Bitmap(64, 48).Save(frame, ImageFormat.Png);
                // Sent until shown, as the office clears the large box while it handles the join.
                Assert.True(home.Until(delegate
                {
                    home.Video.Send(frame.ToArray());
                    // Both directions must show: at least one office frame at Home, and the
                    // office's large box holding a 64-pixel-wide image.
                    return (home.Frames.Count > 0) &&
                        (_office.Ui(() => _office.Control<PictureBox>("incomingPictureBox").Image) is Image image) && (image.Width == 64);
                }));
                // The office's frames decode at its own width of 320, unrelated to the 64-pixel
                // frame Home sent.
                Assert.Equal(320, Image.FromStream(new MemoryStream(home.Frames[0])).Width);
            }
        }

        [Fact]
        public void PhoneButtonPlacesAndEndsCall()
        {
            using (Home home = new Home(_office))
            {
                home.Variables.homeSkypeHandle = "home";
                Button phone = _office.Control<Button>("phoneButton");
                // The handle must reach the office before the click, or the call would have
                // nowhere to go.
                Assert.True(home.Until(() => _office.Variables.homeSkypeHandle == "home"));
                _office.Ui(() => { phone.PerformClick(); return null; });
                Assert.True(OfficeFixture.Until(() => _office.PhoneIsRed() &&
                    (_office.VideoInterval() == 1000 / _office.Variables.officeFrameRateFast)));
                _office.Ui(() => { phone.PerformClick(); return null; });
                // The second click ends the call, and the video returns to the slow rate.
                Assert.True(OfficeFixture.Until(() => !_office.PhoneIsRed() &&
                    (_office.VideoInterval() == 1000 / _office.Variables.officeFrameRateSlow)));
            }
        }

        [Fact]
        public void BoardAttachAndDetachReachHome()
        {
            // A board attached before the home joins reaches it through Populate.
            Board.PlugIn(1234);
            // The office sets the flag on its own Variables before any home exists.
            Assert.True(OfficeFixture.Until(() => _office.Variables.doorActuationAvailable));
            using (Home home = new Home(_office))
            {
                Assert.True(home.Until(() => home.Variables.doorActuationAvailable));
                Board.Unplug();
                // Detaching clears the flag at Home as well.
                Assert.True(home.Until(() => !home.Variables.doorActuationAvailable));
            }
        }

        [Fact]
        public void DoorbellReachesHome()
        {
            using (Home home = new Home(_office))
            {
                Board.PlugIn(1234);
                // The input port is whatever the office's Variables name as doorbellPort.
                Board.SetInput(_office.Variables.doorbellPort, true);
                Assert.True(home.Until(() => home.Variables.doorbellStatus));
                // Unplugged so the board's state does not carry into later tests on the shared
                // window.
                Board.Unplug();
            }
        }

        [Fact]
        public void HomeOpensDoorOnlyWhileBoardIsAttached()
        {
            int motor = _office.Variables.doorMotorPort;
            using (Home home = new Home(_office))
            {
                Board.PlugIn(1234);
                Assert.True(home.Until(() => home.Variables.doorActuationAvailable));
                // Setting the flag false from the home side, followed by a message, is what drives
                // the motor output here.
                home.Variables.doorActuationAvailable = false;
                home.Variables.homeMessage = "open";
                Assert.True(OfficeFixture.Until(() => Board.Outputs[motor].State));
                // Timing starts when the motor is first seen on.
                Stopwatch on = Stopwatch.StartNew();
                // One tick at a time: the message after the request shows once the door has closed.
                Assert.True(OfficeFixture.Until(() => _office.Text("chatOutputBox").Contains("Home: open")));
                // By the time "Home: open" shows, the motor is already off.
                Assert.False(Board.Outputs[motor].State);
                Assert.True(home.Until(() => home.Variables.doorActuationAvailable));
                Assert.False(Board.Outputs[motor].State);
                // The motor ran between 1.3 and 2.5 s counting from when it was first seen on.
                Assert.InRange(on.ElapsedMilliseconds, 1300, 2500);

                Board.Unplug();
                Assert.True(home.Until(() => !home.Variables.doorActuationAvailable));
                home.Variables.doorActuationAvailable = false;
                // The office handles values in order, so once this message shows, so has the request.
                home.Variables.homeMessage = "knock";
                Assert.True(OfficeFixture.Until(() => _office.Text("chatOutputBox").Contains("Home: knock")));
                // Without a board, the same request must leave every output off.
                Assert.DoesNotContain(Board.Outputs, output => output.State);
            }
        }
    }
}
