/*
 * Starts the office program inside the test process and exposes its main form, so tests can drive
 * it through private fields and handlers found by reflection. Every control read or handler call
 * goes through Ui, which runs it on the form's own thread. Until polls a condition every 20 ms for
 * up to 10 s, running an optional pump before each check. Home joins as a second client on three
 * streams, binds its own Variables to the values stream and waits for the office to enable the
 * phone. Disposing Home stops that client and waits for the office's disconnect line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GT.Net;
using MEdiaSpaceCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The office window, started as Program starts it. Its relay keeps port 8080 for the whole
    // run, so one window serves every test.
    public class OfficeFixture : IDisposable
    {
        /// <summary>
        /// The first open form, taken only once its private _timer is set; it owns every field and
        /// method that tests look up.
        /// </summary>
        public readonly Form Form;

        public OfficeFixture()
        {
            // Controls may be touched on their own thread alone, as Windows Forms checks under a debugger.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            // The entry point runs on its own thread so the test thread is not held by the office;
            // Invoke(null, null) passes no arguments, which fits only a parameterless entry point.
            Thread ui = new Thread(delegate () { Assembly.Load("MEdiaSpaceOffice").EntryPoint.Invoke(null, null); });
            // Windows Forms expects its UI thread to be a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // Background, so the process can end after the run without waiting for the office's
            // thread.
            ui.IsBackground = true;
            ui.Start();
            // A form alone is not enough: the fixture waits until its _timer field is assigned,
            // and fails if that takes more than 10 s.
            Assert.True(Until(() => (Application.OpenForms.Count > 0) && (Get(Application.OpenForms[0], "_timer") != null)));
            Form = Application.OpenForms[0];
        }

        public static object Get(object owner, string field)
        {
            // A wrong field name makes GetField return null, and GetValue then throws
            // NullReferenceException.
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Returns false rather than throwing after about 10 s, so callers wrap it in Assert.True;
        /// a condition that turns true after 100 ms is checked about six times.
        /// </summary>
        public static bool Until(Func<bool> condition, Action pump = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000)
            {
                pump?.Invoke();
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        public T Control<T>(string name) where T : Control
        {
            return (T)Get(Form, name);
        }

        public object Ui(Func<object> action)
        {
            // Invoke blocks until the form's thread has run the delegate and returns its result,
            // which callers cast back.
            return Form.Invoke(action);
        }

        public void Call(string method, params object[] arguments)
        {
            // Lets tests raise private handlers directly; an exception inside the handler comes
            // back wrapped in TargetInvocationException.
            Ui(() => Form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, arguments));
        }

        public string Text(string control)
        {
            return (string)Ui(() => Control<Control>(control).Text);
        }

        public bool Enabled(string control)
        {
            return (bool)Ui(() => Control<Control>(control).Enabled);
        }

        public bool PhoneIsRed()
        {
            Color color = (Color)Ui(() => ((Bitmap)Control<Button>("phoneButton").Image).GetPixel(0, 0));
            // Only the top-left pixel is sampled: (200, 30, 30) counts as red, (30, 200, 30) does
            // not.
            return color.R > color.G;
        }

        public Variables Variables
        {
            get { return (Variables)Get(Form, "_variables"); }
        }

        public double VideoInterval()
        {
            // Reaches through the form's _videoWrapper to its timer; the interval is in
            // milliseconds, so 2 frames a second reads as 500.
            return ((System.Timers.Timer)Get(Get(Form, "_videoWrapper"), "_timer")).Interval;
        }

        public void Dispose()
        {
            Ui(() => { Form.Close(); return null; });
        }
    }

    // The home side: a second client on the office's relay, with Variables of its own.
    public class Home : IDisposable
    {
        public readonly Client Client = new Client(new MEdiaSpaceClientConfiguration());
        public readonly Variables Variables = new Variables();
        public readonly IObjectStream Video;
        /// <summary>
        /// Each video message drained by Pump, as raw bytes in arrival order.
        /// </summary>
        public readonly List<byte[]> Frames = new List<byte[]>();
        private readonly ISessionStream _session;
        private readonly IObjectStream _values;
        private readonly OfficeFixture _office;

        public Home(OfficeFixture office)
        {
            _office = office;
            // All three streams use the same reliable, ordered delivery.
            ChannelDeliveryRequirements requirements = new ChannelDeliveryRequirements(
                Reliability.Reliable, MessageAggregation.Aggregatable, Ordering.Ordered);
            Client.Start();
            _session = Client.GetSessionStream("127.0.0.1", "8080", 0, requirements);
            Video = Client.GetObjectStream("127.0.0.1", "8080", 1, requirements);
            _values = Client.GetObjectStream("127.0.0.1", "8080", 2, requirements);
            // After this, setting a property on Home's Variables sends it to the office over the
            // values stream.
            Variables.SetStream(_values);
            // The phone is the last control that the office's join handling enables.
            Assert.True(Until(() => office.Enabled("phoneButton")));
        }

        public bool Until(Func<bool> condition)
        {
            // Passing Pump is what lets Home's Variables and Frames change while a test waits.
            return OfficeFixture.Until(condition, Pump);
        }

        private void Pump()
        {
            Client.Update();
            // Session messages are read and dropped.
            while (_session.DequeueMessage(0) != null)
            {
            }
            object message;
            while ((message = Video.DequeueMessage(0)) != null)
            {
                Frames.Add((byte[])message);
            }
            while ((message = _values.DequeueMessage(0)) != null)
            {
                // Applies each incoming value to Home's Variables, which raises its change events
                // such as OfficeMessageChanged.
                Variables.HandleIncomingMessage(message);
            }
        }

        public void Dispose()
        {
            // No pump is needed after this, as only the office's own chat box is checked.
            Client.Stop();
            // The disconnect line comes after the buttons are disabled.
            Assert.True(OfficeFixture.Until(() => _office.Text("chatOutputBox").EndsWith("disconnected" + Environment.NewLine)));
        }
    }
}
