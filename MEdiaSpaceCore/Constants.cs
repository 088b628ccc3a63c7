namespace MEdiaSpaceCore
{
    public class Constants
    {
        // The ways a video frame can be encoded for sending.
        public enum VIDEO_PROTOCOLS { JPEG, PNG }
    }
}
