// Stand-in for the Skype client that carries the voice call, a calling and sign-in service that
// is not rebuilt here. The signed-in user is the machine's user, and no other party can answer,
// so a call connects at once. Each change of the call is reported as a call status.
using System;

namespace Skype
{
    public enum CallStatus { InProgress, Finished }

    public delegate void CallStatusHandler(CallStatus status);

    public class SkypeClient
    {
        private bool _inCall = false;

        public event CallStatusHandler CallStatusChanged;

        public string CurrentUserHandle
        {
            get { return Environment.UserName; }
        }

        public void PlaceCall(string handle)
        {
            _inCall = true;
            CallStatusChanged?.Invoke(CallStatus.InProgress);
        }

        public void FinishCall()
        {
            if (_inCall)
            {
                _inCall = false;
                CallStatusChanged?.Invoke(CallStatus.Finished);
            }
        }
    }
}
