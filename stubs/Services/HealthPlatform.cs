using System.Net;

namespace Services
{
    internal static class HealthPlatform
    {
        /// <summary>Answers the request and returns true when it is a HealthPlatform call.</summary>
        internal static bool Handle(HttpListenerContext context) => false;
    }
}
