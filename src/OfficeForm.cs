/*
 * Runs the office end of a two-party media space. On load it starts a ClientRepeater on port 8080
 * and a GT client. The client opens three channels to the configured server address: session state
 * on channel 0, video on channel 1 and shared values on channel 2. It also sets up video and audio
 * wrappers and a SharedPhidgets interface kit. A 10 ms timer pumps the client and sends each
 * channel's messages to session handling, the video wrapper or the shared Variables object, whose
 * change events update chat, status, phone button and video settings. Closing the form shuts these
 * down in reverse.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using GT.Net;
using MEdiaSpaceCore;
using GroupLab.SharedPhidgets;
using System.Threading;

namespace MEdiaSpaceOffice
{
    /// <summary>
    /// The Display, Append, Enable and Focus helpers called below are not declared here, so they
    /// come from CustomForm.
    /// </summary>
    class OfficeForm : CustomForm
    {
        #region Variables

        /// <summary>
        /// The designer code never creates this container; OfficeForm_Load creates it if needed and
        /// parents the Phidgets components to it, so Dispose(true) also disposes them.
        /// </summary>
        IContainer components;

        private PictureBox incomingPictureBox;
        private Label statusLabel;
        private Button documentButton;
        private TextBox chatOutputBox;
        private TextBox chatInputBox;
        private PictureBox outgoingPictureBox;
        private Button phoneButton;

        /// <summary>
        /// Passed to SetPhoneButtonStatus as the "not talking" value, which selects the green phone
        /// image.
        /// </summary>
        private bool NOT_CONNECTED = false;

        /// <summary>
        /// Written only by audioWrapper_CallConnected; it decides whether the phone button starts
        /// or stops a call and whether the fast or slow frame rate applies.
        /// </summary>
        protected bool _talking = false;
        
        /// <summary>
        /// Shared state with the home side; its events drive most UI updates, and the timer feeds
        /// it the messages from the value stream.
        /// </summary>
        private Variables _variables;
        protected VideoWrapper _videoWrapper;
        protected AudioWrapper _audioWrapper;

        private ClientRepeater _server = null;
        private GT.Net.Client _client = null;

        /// <summary>
        /// Channel 0 carries join and leave notices; channels 1 and 2 are separate object streams
        /// on the same server address and port.
        /// </summary>
        private ISessionStream _sessionStream;
        private IObjectStream _videoStream;
        private IObjectStream _valueStream;

        /// <summary>
        /// Set to null by _timer_Elapsed once the client is gone or inactive.
        /// </summary>
        private System.Timers.Timer _timer = null;
        /// <summary>
        /// Guards _timer_Elapsed so that two pool-thread ticks never pump the client or drain the
        /// queues at the same time.
        /// </summary>
        private readonly object _tickLock = new object();

        private ConnectionManager _connectionManager;
        private InterfaceKit _interfaceKit;

        /// <summary>
        /// Drag state for moving the local preview; _dragX and _dragY are the cursor position
        /// inside outgoingPictureBox at mouse-down.
        /// </summary>
        private bool _isDragging = false;
        private int _dragX;
        private int _dragY;

        #endregion Variables

        #region Constructor + Destructor

        // Constructor
        public OfficeForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Constructor + Destructor

        #region Event Listeners

        //
        // Loads the form for the first time. Performs initialization.
        //
        private void OfficeForm_Load(object sender, EventArgs e)
        {
            // The Variables events are subscribed before the streams exist, so a handler can run
            // before _videoWrapper is set; _variables_OfficeVideoConfigurationChanged checks for
            // that.
            _variables = new Variables();
            _variables.DoorActuated += new Variables.DoorActuationHandler(_variables_DoorActuated);
            _variables.HomeMessageChanged += new Variables.MessageChangeHandler(_variables_HomeMessageChanged);
            _variables.HomeNoteTextChanged += new Variables.NoteTextChangeHandler(_variables_HomeNoteTextChanged);
            _variables.HomeSkypeHandleChanged += new Variables.SkypeHandleChangeHandler(_variables_HomeSkypeHandleChanged);
            _variables.HomeStatusChanged += new Variables.StatusChangeHandler(_variables_HomeStatusChanged);
            _variables.OfficeMessageChanged += new Variables.MessageChangeHandler(_variables_OfficeMessageChanged);
            _variables.OfficeVideoConfigurationChanged += new Variables.VideoConfigurationChangeHandler(_variables_OfficeVideoConfigurationChanged);

            // The UI starts as "disconnected": document and phone buttons are disabled, the phone
            // shows green, and no remote image is shown.
            SetDocumentButtonEnabled(false);

            SetPhoneButtonEnabled(false);
            SetPhoneButtonStatus(NOT_CONNECTED);

            SetRemoteImage(null);

            // GT# client initialization
            _server = new ClientRepeater(8080);
            _server.Start();

            _client = new GT.Net.Client(new MEdiaSpaceClientConfiguration());
            _client.ErrorEvent += new GT.Net.ErrorEventNotication(_client_ErrorEvent);
            _client.Start();
            // Blocks the UI thread for one second between starting the client and requesting its
            // streams.
            System.Threading.Thread.Sleep(1000);

            // One set of requirements (reliable, ordered, aggregatable) is shared by all three
            // channels.
            ChannelDeliveryRequirements requirements = new ChannelDeliveryRequirements(
                Reliability.Reliable, MessageAggregation.Aggregatable,
                Ordering.Ordered);

            // Only the session stream is checked for null; a null here throws out of the Load
            // handler before video, audio or Phidgets setup runs.
            _sessionStream = _client.GetSessionStream(ConfigurationManager.AppSettings["serverAddress"], 
                Convert.ToString(8080), 
                0, requirements);
            if (_sessionStream == null)
            {
                throw new Exception("Problem monitoring session state of GT# library");
            }
            _videoStream = _client.GetObjectStream(ConfigurationManager.AppSettings["serverAddress"], 
                Convert.ToString(8080), 
                1, requirements);
            _valueStream = _client.GetObjectStream(ConfigurationManager.AppSettings["serverAddress"], 
                Convert.ToString(8080), 
                2, requirements);

            // From here on the timer passes every message on channel 2 to
            // _variables.HandleIncomingMessage.
            _variables.SetStream(_valueStream);

            // Created with the slow frame rate because no call is active yet. Local frames come
            // back through SetLocalImage and remote frames through ImageReceived. The video stream
            // is attached only when the remote client joins.
            _videoWrapper = new VideoWrapper(_variables.officeProtocol,
                _variables.officeFrameRateSlow, _variables.officeCompression, 
                new VideoWrapper.LocalImageSentHandler(SetLocalImage));
            _videoWrapper.ImageReceived += new VideoWrapper.RemoteImageReceivedHandler(this.SetRemoteImage);
            _videoWrapper.Start();

            _audioWrapper = new AudioWrapper(null);
            // Publishes this machine's audio handle through the shared Variables so the home side
            // can call it; FormClosed clears it again.
            _variables.officeSkypeHandle = _audioWrapper.CurrentHandle();
            _audioWrapper.CallConnected += new AudioWrapper.CallConnectedHandler(audioWrapper_CallConnected);
            // Availability reported by the audio wrapper directly enables or disables the phone
            // button.
            _audioWrapper.CallingAvailable += new AudioWrapper.CallingAvailableHandler(this.SetPhoneButtonEnabled);

            // GroupLab.SharedPhidgets initialization

            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            this._connectionManager = new GroupLab.SharedPhidgets.ConnectionManager(this.components);
            this._connectionManager.SharedDictionaryURL = "tcp://localhost:sp";
            this._connectionManager.OpenConnection();
            
            this._interfaceKit = new GroupLab.SharedPhidgets.InterfaceKit(this.components);
            this._interfaceKit.AutoAttach = true;
            this._interfaceKit.ComponentDescriptionPrefix = null;
            // When interfaceKitFirst is false, only the kit with the configured serial number is
            // accepted; otherwise no serial filter is added.
            if (!_variables.interfaceKitFirst)
            {
                this._interfaceKit.FilterSerialNumbers.Add(Convert.ToString(_variables.interfaceKitSerial));
            }
            this._interfaceKit.GUID = "59aed5ca-3bc6-431e-97cb-690c4fe66327";
            this._interfaceKit.Invisible = false;
            this._interfaceKit.OverrideDesignTimeLock = false;
            this._interfaceKit.Attach += new System.EventHandler(this._interfaceKit_Attach);
            this._interfaceKit.Detach += new System.EventHandler(this._interfaceKit_Detach);
            this._interfaceKit.InputChange += new GroupLab.SharedPhidgets.BitStateChangeEventHandler(this._interfaceKit_InputChange);
            this._interfaceKit.SensorChangeAsynchronous += new GroupLab.SharedPhidgets.IndexSensorChangeEventHandler(this.interfaceKit_SensorChangeAsynchronous);

            // Started last, so every stream and wrapper the tick handler uses already exists when
            // the first tick arrives.
            _timer = new System.Timers.Timer(10);
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
            _timer.Start();

        }

        private void OfficeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // On close the call is ended first, then video is stopped and detached, then the
            // client is stopped, and last the relay.
            if ((_audioWrapper != null) && _audioWrapper.IsTalking())
            {
                _audioWrapper.StopCall();
            }

            if (_videoWrapper != null)
            {
                _videoWrapper.Stop();
                _videoWrapper.SetStream(null);
            }

            if (_client != null)
            {
                _variables.officeSkypeHandle = null;
                _client.Stop();
            }

            if (_server != null)
            {
                _server.Stop();
            }
        }

        private void outgoingPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            this._isDragging = false;
        }
        
        /// <summary>
        /// Moves the box by the cursor's offset from the mouse-down point. Because the box follows
        /// the cursor, e.X stays near _dragX. The result is clamped 5 px inside incomingPictureBox.
        /// With the designer sizes (incoming box at 12,57, size 960x720; outgoing box 240x180), Top
        /// stays within 62..592 and Left within 17..727.
        /// </summary>
        private void outgoingPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                int newTop = outgoingPictureBox.Top + (e.Y - _dragY);
                int newLeft = outgoingPictureBox.Left + (e.X - _dragX);

                newTop = Math.Max(newTop, incomingPictureBox.Top + 5);
                newTop = Math.Min(newTop, incomingPictureBox.Bottom - 5 - outgoingPictureBox.Height);
                newLeft = Math.Max(newLeft, incomingPictureBox.Left + 5);
                newLeft = Math.Min(newLeft, incomingPictureBox.Right - 5 - outgoingPictureBox.Width);

                outgoingPictureBox.Top = newTop;
                outgoingPictureBox.Left = newLeft;
            }
        }
        
        /// <summary>
        /// Records where in the preview the drag started; MouseMove measures against this point.
        /// </summary>
        private void outgoingPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            this._isDragging = true;
            this._dragX = e.X;
            this._dragY = e.Y;
        }
        
        /// <summary>
        /// Sending is triggered on key release of Enter. The text goes into Variables rather than
        /// the chat box; Office lines are added to the chat only by
        /// _variables_OfficeMessageChanged.
        /// </summary>
        private void chatInputBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                _variables.officeMessage = chatInputBox.Text;
                chatInputBox.Text = "";
            }
        }

        private void documentButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// StartCall runs on a background thread so the click handler returns at once; _talking
        /// changes later through CallConnected. When not talking and no handle is available, the
        /// else branch calls StopCall.
        /// </summary>
        private void phoneButton_Click(object sender, EventArgs e)
        {
            if (!_talking && (_audioWrapper.CurrentHandle() != null))
            {
                Thread thread = new Thread(new ThreadStart(_audioWrapper.StartCall));
                thread.IsBackground = true;
                thread.Start();
            }
            else
            {
                _audioWrapper.StopCall();
            }
        }

        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a pool thread, so everything reached from here
            // runs off the UI thread. Once the client is gone or inactive, the timer stops and
            // disposes itself, and polling ends for good. A tick that comes while the last one is
            // still running is skipped.
            if (!Monitor.TryEnter(_tickLock))
            {
                return;
            }
            try
            {
                if ((_client == null) || !_client.Active)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                    return;
                }

                _client.Update();

                SessionMessage sessionMessage;
                // Each queue is drained with a zero timeout until it returns null. Session
                // messages are handled first, so a join seen in this tick attaches the video
                // stream before this tick's video messages are passed on.
                while ((sessionMessage = _sessionStream.DequeueMessage(0)) != null)
                {
                    HandleIncomingSessionMessage(sessionMessage);
                }

                object message;
                while ((message = _videoStream.DequeueMessage(0)) != null)
                {
                    _videoWrapper.HandleIncomingMessage(message);
                }

                while ((message = _valueStream.DequeueMessage(0)) != null)
                {
                    _variables.HandleIncomingMessage(message);
                }
            }
            finally
            {
                Monitor.Exit(_tickLock);
            }
        }
        
        private void _client_ErrorEvent(GT.Net.ErrorSummary summary)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion Event Listeners

        #region Listeners

        /// <summary>
        /// A join counts only when it comes from another client, because the client's own join
        /// carries its own UniqueIdentity. A Left from any client resets the form to the
        /// disconnected state.
        /// </summary>
        private void HandleIncomingSessionMessage(SessionMessage message)
        {
            if ((message.Action == SessionAction.Joined) &&
                (message.ClientId != _sessionStream.UniqueIdentity))
            {
                AddChatMessage("MEdiaSpace", "The remote client has connected successfully.");
                // Populate and attaching the video stream happen before the UI is enabled, so the
                // remote side gets shared state and video from the start.
                _variables.Populate();
                _videoWrapper.SetStream(_videoStream);
                SetConnected(true);
                SetDocumentButtonEnabled(true);
                SetPhoneButtonEnabled(true);
                SetPhoneButtonStatus(NOT_CONNECTED);
                SetRemoteImage(null);
                
            }
            else if (message.Action == SessionAction.Left)
            {
                SetConnected(false);
                SetDocumentButtonEnabled(false);
                SetPhoneButtonEnabled(false);
                SetPhoneButtonStatus(NOT_CONNECTED);
                SetRemoteImage(null);
                ClearChatSpool();
                AddChatMessage("MEdia Space", "The remote client has disconnected");
                _videoWrapper.SetStream(null);

                if ((_audioWrapper != null) && _audioWrapper.IsTalking())
                {
                    _audioWrapper.StopCall();
                }

                // Clearing the home handle is done last, after any active call has been stopped.
                _variables.homeSkypeHandle = null;
            }
        }

        /// <summary>
        /// Switches the outgoing frame rate with the call state, fast while talking and slow
        /// otherwise, and flips the phone image to match.
        /// </summary>
        private void audioWrapper_CallConnected(bool talking)
        {
            _talking = talking;
            SetPhoneButtonStatus(_talking);
            if (_talking)
            {
                _videoWrapper.SetFramerate(_variables.officeFrameRateFast);
            }
            else
            {
                _videoWrapper.SetFramerate(_variables.officeFrameRateSlow);
            }
        }

        /// <summary>
        /// doorActuationAvailable follows the kit's attach state; _variables_DoorActuated sets it
        /// back to true after each pulse.
        /// </summary>
        private void _interfaceKit_Attach(object sender, EventArgs e)
        {
            _variables.doorActuationAvailable = true;
        }

        private void _interfaceKit_Detach(object sender, EventArgs e)
        {
            _variables.doorActuationAvailable = false;
        }

        /// <summary>
        /// Only the input on the configured doorbell port is copied into Variables; changes on
        /// other inputs are ignored.
        /// </summary>
        private void _interfaceKit_InputChange(object sender, GroupLab.SharedPhidgets.BitStateChangeEventArgs e)
        {
            if (e.Index == _variables.doorbellPort)
            {
                _variables.doorbellStatus = e.State;
            }
        }

        private void interfaceKit_SensorChangeAsynchronous(object sender, GroupLab.SharedPhidgets.IndexSensorChangeEventArgs e)
        {
            if (e.Index == _variables.motionSensorPort)
            {
            }
        }

        /// <summary>
        /// Pulses the door motor output for doorMotorDelay seconds, so 1.5 gives a 1500 ms pulse.
        /// Thread.Sleep blocks whichever thread raised DoorActuated for that time. Nothing happens
        /// unless a kit is attached.
        /// </summary>
        private void _variables_DoorActuated()
        {
            if (_interfaceKit != null && _interfaceKit.Attached)
            {
                _interfaceKit.Outputs[_variables.doorMotorPort].State = true;
                Thread.Sleep((int)(_variables.doorMotorDelay * 1000));
                _interfaceKit.Outputs[_variables.doorMotorPort].State = false;
                _variables.doorActuationAvailable = true;
            }
        }

        private void _variables_HomeMessageChanged(string message)
        {
            if (message != null)
            {
                AddChatMessage("Home", message);
            }
        }

        private void _variables_HomeNoteTextChanged(string noteText)
        {
        }

        /// <summary>
        /// The home handle becomes the call target. A null handle, for example after the remote
        /// side leaves, disables the phone button.
        /// </summary>
        private void _variables_HomeSkypeHandleChanged(string skypeHandle)
        {
            _audioWrapper.SetSinkUsername(skypeHandle);
            if (skypeHandle != null)
            {
                SetPhoneButtonEnabled(true);
            }
            else
            {
                SetPhoneButtonEnabled(false);
            }
        }

        private void _variables_HomeStatusChanged(string status)
        {
            DisplayTextInControl(statusLabel, status);
        }

        private void _variables_OfficeMessageChanged(string message)
        {
            if (message != null)
            {
                AddChatMessage("Office", message);
            }
        }

        /// <summary>
        /// Reapplies protocol and JPEG compression and chooses between the two frame rates by the
        /// current call state. The event is ignored if it arrives before the video wrapper is
        /// created in OfficeForm_Load.
        /// </summary>
        private void _variables_OfficeVideoConfigurationChanged(Constants.VIDEO_PROTOCOLS protocol, int compression, 
            double frameRateSlow, double frameRateFast)
        {
            if (_videoWrapper != null)
            {
                _videoWrapper.SetVideoProtocol(protocol);
                _videoWrapper.SetJPEGCompression(compression);

                if (_talking)
                {
                    _videoWrapper.SetFramerate(frameRateFast);
                }
                else
                {
                    _videoWrapper.SetFramerate(frameRateSlow);
                }
            }
        }


        #endregion Listeners

        #region Private Methods

        /// <summary>
        /// When connected, the label shows the home status if one has been received, otherwise a
        /// fixed caption; when disconnected it shows "(not connected)".
        /// </summary>
        private void SetConnected(bool connected)
        {
            if (connected)
            {
                if (_variables.homeStatus != null)
                {
                    DisplayTextInControl(statusLabel, _variables.homeStatus);
                }
                else
                {
                    DisplayTextInControl(statusLabel, "Jordan's Home Office");
                }
            }
            else
            {
                DisplayTextInControl(statusLabel, "(not connected)");
            }
        }

        private void SetDocumentButtonEnabled(bool enabled)
        {
            EnableControl(documentButton, enabled);
        }

        private void SetPhoneButtonEnabled(bool enabled)
        {
            EnableControl(phoneButton, enabled);
        }

        /// <summary>
        /// Red phone while a call is active, green otherwise; the designer starts the button with
        /// the green image.
        /// </summary>
        private void SetPhoneButtonStatus(bool talking)
        {
            if (talking)
            {
                DisplayImageInButton(phoneButton, MEdiaSpaceOffice.Properties.Resources.redphone_large);
            }
            else
            {
                DisplayImageInButton(phoneButton, MEdiaSpaceOffice.Properties.Resources.greenphone_large);
            }

        }

        private void SetRemoteImage(Image image)
        {
            DisplayImageInPictureBox(incomingPictureBox, image);
        }
        
        /// <summary>
        /// The local preview is mirrored horizontally before it is shown. RotateFlip changes the
        /// Image object in place, and null (no frame) is passed through to clear the box.
        /// </summary>
        private void SetLocalImage(Image image)
        {
            if (image != null)
            {
                image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            DisplayImageInPictureBox(outgoingPictureBox, image);
        }

        /// <summary>
        /// Each entry is one line, such as "Home: hello" followed by a newline. Focus then returns
        /// to the input box so typing can continue.
        /// </summary>
        private void AddChatMessage(string sender, string message)
        {
            AppendTextInControl(chatOutputBox, sender + ": " +
                message + Environment.NewLine);
            FocusOnControl(chatInputBox);
        }

        /// <summary>
        /// Used on disconnect so the next session starts with an empty chat before the disconnect
        /// notice is added.
        /// </summary>
        private void ClearChatSpool()
        {
            DisplayTextInControl(chatOutputBox, "");
        }

        #endregion Private Methods

        #region Screen Design

        //
        // Method which initializes the various components in the UI.
        //
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfficeForm));
			this.statusLabel = new System.Windows.Forms.Label();
			this.chatOutputBox = new System.Windows.Forms.TextBox();
			this.chatInputBox = new System.Windows.Forms.TextBox();
			this.outgoingPictureBox = new System.Windows.Forms.PictureBox();
			this.documentButton = new System.Windows.Forms.Button();
			this.incomingPictureBox = new System.Windows.Forms.PictureBox();
			this.phoneButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// statusLabel
			// 
			this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusLabel.Font = new System.Drawing.Font("Gill Sans MT", 24.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statusLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.statusLabel.Location = new System.Drawing.Point(12, 9);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(960, 45);
			this.statusLabel.TabIndex = 0;
			this.statusLabel.Text = "(not connected)";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chatOutputBox
			// 
			this.chatOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chatOutputBox.Location = new System.Drawing.Point(12, 795);
			this.chatOutputBox.Multiline = true;
			this.chatOutputBox.Name = "chatOutputBox";
			this.chatOutputBox.ReadOnly = true;
			this.chatOutputBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.chatOutputBox.Size = new System.Drawing.Size(674, 99);
			this.chatOutputBox.TabIndex = 3;
			// 
			// chatInputBox
			// 
			this.chatInputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chatInputBox.Location = new System.Drawing.Point(12, 900);
			this.chatInputBox.Name = "chatInputBox";
			this.chatInputBox.Size = new System.Drawing.Size(674, 20);
			this.chatInputBox.TabIndex = 5;
			this.chatInputBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chatInputBox_KeyUp);
			// 
			// outgoingPictureBox
			// 
			this.outgoingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.outgoingPictureBox.BackColor = System.Drawing.Color.Black;
			this.outgoingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.outgoingPictureBox.Location = new System.Drawing.Point(712, 77);
			this.outgoingPictureBox.Name = "outgoingPictureBox";
			this.outgoingPictureBox.Size = new System.Drawing.Size(240, 180);
			this.outgoingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.outgoingPictureBox.TabIndex = 8;
			this.outgoingPictureBox.TabStop = false;
			this.outgoingPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseMove);
			this.outgoingPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseDown);
			this.outgoingPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseUp);
			// 
			// documentButton
			// 
			this.documentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.documentButton.BackColor = System.Drawing.SystemColors.Control;
			this.documentButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.documentButton.Image = global::MEdiaSpaceOffice.Properties.Resources.document_large;
			this.documentButton.Location = new System.Drawing.Point(847, 795);
			this.documentButton.Name = "documentButton";
			this.documentButton.Size = new System.Drawing.Size(125, 125);
			this.documentButton.TabIndex = 4;
			this.documentButton.UseVisualStyleBackColor = false;
			this.documentButton.Click += new System.EventHandler(this.documentButton_Click);
			// 
			// incomingPictureBox
			// 
			this.incomingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.incomingPictureBox.BackColor = System.Drawing.Color.Black;
			this.incomingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.incomingPictureBox.Location = new System.Drawing.Point(12, 57);
			this.incomingPictureBox.Name = "incomingPictureBox";
			this.incomingPictureBox.Size = new System.Drawing.Size(960, 720);
			this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.incomingPictureBox.TabIndex = 0;
			this.incomingPictureBox.TabStop = false;
			// 
			// phoneButton
			// 
			this.phoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneButton.BackColor = System.Drawing.SystemColors.Control;
			this.phoneButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.phoneButton.Image = global::MEdiaSpaceOffice.Properties.Resources.greenphone_large;
			this.phoneButton.Location = new System.Drawing.Point(716, 795);
			this.phoneButton.Name = "phoneButton";
			this.phoneButton.Size = new System.Drawing.Size(125, 125);
			this.phoneButton.TabIndex = 9;
			this.phoneButton.UseVisualStyleBackColor = false;
			this.phoneButton.Click += new System.EventHandler(this.phoneButton_Click);
			// 
			// OfficeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(984, 932);
			this.Controls.Add(this.phoneButton);
			this.Controls.Add(this.outgoingPictureBox);
			this.Controls.Add(this.chatInputBox);
			this.Controls.Add(this.chatOutputBox);
			this.Controls.Add(this.documentButton);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.incomingPictureBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(992, 961);
			this.Name = "OfficeForm";
			this.Text = "MEdia Space (Office)";
			this.Load += new System.EventHandler(this.OfficeForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OfficeForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion Screen Design
    }
}
