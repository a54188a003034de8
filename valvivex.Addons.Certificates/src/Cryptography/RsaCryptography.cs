using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace valvivex.Addons.Certificates.Cryptography
{
    /// <summary>
    /// Utility per la crittografia utilizzando unicamente il cifrario RSA.
    /// </summary>
    public class RsaCryptography
    {
        protected RsaCryptography()
        {
        }

        #region Sign methods

        /// <summary>
        /// Utilizza il certificato digitale X509 per generare la firma base64 del testo in chiaro.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string Sign(string text, X509Certificate2 certificate)
        {
            return Sign(Encoding.Default.GetBytes(text), certificate);
        }

        /// <summary>
        /// Utilizza il certificato digitale X509 per generare la firma base64 dei dati in chiaro.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public static string Sign(byte[] data, X509Certificate2 certificate)
        {
            using (var rsa = certificate.GetRSAPrivateKey())
            {
                return Convert.ToBase64String(rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }

        #endregion
    }
}
