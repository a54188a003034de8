using System;

namespace valvivex.Integra
{
    /// <summary>
    /// What the hosting program offers to the Dispatcher and its controllers.
    /// </summary>
    public interface IHostServices
    {
        void CloseHost();

        event EventHandler ClosedHost;
    }
}
