/*
 * Event data carrying one text message, fixed at construction.
 */
using System;

namespace valvivex.Integra.Common
{
    public class InfoMessageArgs : EventArgs
    {
        public InfoMessageArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
