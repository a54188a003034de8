using System;
using System.Text;

namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Cifratura simmetrica AES (Rijndael, blocco 128 bit, CBC, PKCS7) con chiave e IV derivati dalla
    /// chiave testuale: lo stesso testo con la stessa chiave da' sempre lo stesso risultato.
    /// </summary>
    public static class Rijndael
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("valvivex.CareMap");

        /// <summary>
        /// Cifra il testo (UTF-8) e restituisce il risultato in Base64; null resta null.
        /// </summary>
        public static string Cypher(string text, string key)
        {
            if (text == null)
                return null;

            using (var derive = new System.Security.Cryptography.Rfc2898DeriveBytes(key ?? "", Salt, 1000))
            using (var rijndael = new System.Security.Cryptography.RijndaelManaged())
            {
                rijndael.BlockSize = 128;
                rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
                rijndael.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                rijndael.Key = derive.GetBytes(32);
                rijndael.IV = derive.GetBytes(16);
                using (var encryptor = rijndael.CreateEncryptor())
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
                }
            }
        }
    }
}
