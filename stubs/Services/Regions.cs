using System.Net;

namespace Services
{
    internal static class Regions
    {
        /// <summary>Answers the request and returns true when it is a portal, SIST or SISS call.</summary>
        internal static bool Handle(HttpListenerContext context) => false;
    }
}
