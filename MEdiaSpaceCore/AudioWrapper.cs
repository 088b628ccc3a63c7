/*
 * Places and ends a voice call to a stored user name through a SkypeClient, and turns the client's
 * call status reports into a talking flag and a CallConnected event. SetSinkUsername raises
 * CallingAvailable with true only when this side has a current handle and the new name is not
 * null.
 */
using Skype;

namespace MEdiaSpaceCore
{
    // Wraps the Skype client that carries the voice call to the sink user, the other side.
    public class AudioWrapper
    {
        public delegate void CallConnectedHandler(bool talking);
        public delegate void CallingAvailableHandler(bool available);

        public event CallConnectedHandler CallConnected;
        public event CallingAvailableHandler CallingAvailable;

        private readonly SkypeClient _skype = new SkypeClient();
        private string _sinkUsername;
        private bool _talking = false;

        public AudioWrapper(string sinkUsername)
        {
            _sinkUsername = sinkUsername;
            _skype.CallStatusChanged += new CallStatusHandler(_skype_CallStatusChanged);
        }

        public string CurrentHandle()
        {
            return _skype.CurrentUserHandle;
        }

        public void SetSinkUsername(string sinkUsername)
        {
            _sinkUsername = sinkUsername;
            CallingAvailable?.Invoke((CurrentHandle() != null) && (sinkUsername != null));
        }

        public void StartCall()
        {
            // With no name set, the call is not placed and nothing is reported.
            if (_sinkUsername != null)
            {
                _skype.PlaceCall(_sinkUsername);
            }
        }

        public void StopCall()
        {
            _skype.FinishCall();
        }

        public bool IsTalking()
        {
            return _talking;
        }

        private void _skype_CallStatusChanged(CallStatus status)
        {
            // Any status but InProgress counts as not talking, and the event fires on every status
            // report, even when the flag is unchanged.
            _talking = (status == CallStatus.InProgress);
            CallConnected?.Invoke(_talking);
        }
    }
}
