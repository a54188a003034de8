using System;
using valvivex.Integra.Common;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Base dei DALC: i messaggi sollevati sono inoltrati da DFDDAL
    /// </summary>
    public abstract class DALCBase
    {
        public event EventHandler<InfoMessageArgs> InfoMessage;
    }
}
