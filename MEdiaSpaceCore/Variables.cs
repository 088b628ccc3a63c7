/*
 * Keeps the shared values in one dictionary keyed by the property names, which the getters and
 * setters reach through CallerMemberName, so each property name must match a key there or its
 * getter throws. A local set stores the value, notes the name as set here and sends it if a stream
 * is attached; a pair from the other side overwrites the value, clears that note and raises the
 * same events. Values set before SetStream are kept, and Populate sends every one still noted. The
 * door board settings are plain fields outside this traffic.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GT.Net;

namespace MEdiaSpaceCore
{
    // The values that the office and the home share. Each travels on the value stream as a pair of
    // its name and its value; setting one here sends it to the other side and raises its event.
    public class Variables
    {
        public delegate void DoorActuationHandler();
        public delegate void MessageChangeHandler(string message);
        public delegate void NoteTextChangeHandler(string noteText);
        public delegate void SkypeHandleChangeHandler(string skypeHandle);
        public delegate void StatusChangeHandler(string status);
        public delegate void VideoConfigurationChangeHandler(Constants.VIDEO_PROTOCOLS protocol, int compression,
            double frameRateSlow, double frameRateFast);

        public event DoorActuationHandler DoorActuated;
        public event MessageChangeHandler HomeMessageChanged;
        public event MessageChangeHandler OfficeMessageChanged;
        public event NoteTextChangeHandler HomeNoteTextChanged;
        public event SkypeHandleChangeHandler HomeSkypeHandleChanged;
        public event StatusChangeHandler HomeStatusChanged;
        public event VideoConfigurationChangeHandler OfficeVideoConfigurationChanged;

        // Settings of the door board at this side, not shared.
        public bool interfaceKitFirst = true;
        public int interfaceKitSerial = 0;
        public int doorbellPort = 0;
        public int motionSensorPort = 0;
        public int doorMotorPort = 0;
        public double doorMotorDelay = 1.5;

        /// <summary>
        /// The boxed types here must match the getters' casts: officeCompression must stay an int
        /// and the frame rates doubles, or unboxing in Get throws InvalidCastException.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "officeMessage", null }, { "homeMessage", null }, { "homeNoteText", null },
            { "officeSkypeHandle", null }, { "homeSkypeHandle", null }, { "homeStatus", null },
            { "doorActuationAvailable", false }, { "doorbellStatus", false },
            { "officeProtocol", Constants.VIDEO_PROTOCOLS.JPEG }, { "officeCompression", 50 },
            { "officeFrameRateSlow", 5.0 }, { "officeFrameRateFast", 15.0 }
        };
        // The names of the values that this side has set itself, which Populate sends.
        private readonly HashSet<string> _setHere = new HashSet<string>();
        private IObjectStream _stream;

        public string officeMessage { get { return Get<string>(); } set { Set(value); } }
        public string homeMessage { get { return Get<string>(); } set { Set(value); } }
        public string homeNoteText { get { return Get<string>(); } set { Set(value); } }
        public string officeSkypeHandle { get { return Get<string>(); } set { Set(value); } }
        public string homeSkypeHandle { get { return Get<string>(); } set { Set(value); } }
        public string homeStatus { get { return Get<string>(); } set { Set(value); } }
        // Available once the door board is attached. The other side sets it to false to ask for
        // the door to be opened.
        public bool doorActuationAvailable { get { return Get<bool>(); } set { Set(value); } }
        public bool doorbellStatus { get { return Get<bool>(); } set { Set(value); } }
        public Constants.VIDEO_PROTOCOLS officeProtocol { get { return Get<Constants.VIDEO_PROTOCOLS>(); } set { Set(value); } }
        public int officeCompression { get { return Get<int>(); } set { Set(value); } }
        public double officeFrameRateSlow { get { return Get<double>(); } set { Set(value); } }
        public double officeFrameRateFast { get { return Get<double>(); } set { Set(value); } }

        public void SetStream(IObjectStream stream)
        {
            _stream = stream;
        }

        // Sends the other side the values that this side has set, so that it starts from them.
        public void Populate()
        {
            // Held while sending so that a concurrent Set or incoming value can't change _setHere
            // during the foreach, which would make it throw.
            lock (_values)
            {
                foreach (string name in _setHere)
                {
                    Send(name, _values[name]);
                }
            }
        }

        public void HandleIncomingMessage(object message)
        {
            // Each message must be a KeyValuePair<string, object> or the cast throws; an unknown
            // key is still stored but raises no event.
            KeyValuePair<string, object> pair = (KeyValuePair<string, object>)message;
            lock (_values)
            {
                _values[pair.Key] = pair.Value;
                // A value last set by the other side is no longer this side's own, so Populate
                // won't send it back.
                _setHere.Remove(pair.Key);
            }
            // Raised outside the lock, so handlers may read or set values; a handler that sets one
            // sends it straight out again.
            Raise(pair.Key, pair.Value);
            // A received false on doorActuationAvailable asks for the door to open, after the
            // changed events; a local set to false raises no DoorActuated.
            if ((pair.Key == "doorActuationAvailable") && !(bool)pair.Value)
            {
                DoorActuated?.Invoke();
            }
        }

        /// <summary>
        /// The compiler supplies the calling property's name, for example officeCompression, which
        /// is the dictionary key.
        /// </summary>
        private T Get<T>([CallerMemberName] string name = null)
        {
            lock (_values)
            {
                return (T)_values[name];
            }
        }

        private void Set(object value, [CallerMemberName] string name = null)
        {
            lock (_values)
            {
                _values[name] = value;
                _setHere.Add(name);
                // Sending inside the lock keeps the order of sends the same as the order in which
                // concurrent sets were stored.
                Send(name, value);
            }
            // The event fires even when the value is unchanged.
            Raise(name, value);
        }

        private void Send(string name, object value)
        {
            // With no stream the value is only stored; the note in _setHere lets Populate send it
            // later.
            if (_stream != null)
            {
                _stream.Send(new KeyValuePair<string, object>(name, value));
            }
        }

        private void Raise(string name, object value)
        {
            switch (name)
            {
                case "homeMessage":
                    HomeMessageChanged?.Invoke((string)value);
                    break;
                case "officeMessage":
                    OfficeMessageChanged?.Invoke((string)value);
                    break;
                case "homeNoteText":
                    HomeNoteTextChanged?.Invoke((string)value);
                    break;
                case "homeSkypeHandle":
                    HomeSkypeHandleChanged?.Invoke((string)value);
                    break;
                case "homeStatus":
                    HomeStatusChanged?.Invoke((string)value);
                    break;
                case "officeProtocol":
                case "officeCompression":
                case "officeFrameRateSlow":
                case "officeFrameRateFast":
                    // Any one of the four video values raises one event carrying all four current
                    // values, so setting all four in turn raises it four times, the first three
                    // with some values still old.
                    OfficeVideoConfigurationChanged?.Invoke(officeProtocol, officeCompression,
                        officeFrameRateSlow, officeFrameRateFast);
                    break;
            }
        }
    }
}
