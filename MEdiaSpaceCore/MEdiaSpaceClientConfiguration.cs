/*
 * Adds no members to the GT.Net ClientConfiguration it derives from.
 */
using GT.Net;

namespace MEdiaSpaceCore
{
    public class MEdiaSpaceClientConfiguration : ClientConfiguration
    {
    }
}
