using valvivex.AIS.Windows.Controls.IconPack;
using System;

namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Dati per aprire il portale gia' autenticati tramite la pagina AutoLogin.aspx.
    /// </summary>
    public class AutoLogin
    {
        public string Title { get; set; }

        public PackIconKind Icon { get; set; }

        /// <summary>
        /// Token di HealthPlatform (IClient.GetToken)
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Query string da accodare ad AutoLogin.aspx, compreso il '?' iniziale.
        /// </summary>
        public string ToQueryString()
        {
            return "?token=" + Uri.EscapeDataString(Token ?? "");
        }
    }
}
