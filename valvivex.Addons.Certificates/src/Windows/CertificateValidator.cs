/*
 * Checks a certificate by building its trust chain, and turns any validation exception into a
 * logged false result instead of letting it propagate.
 */
using System;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using valvivex.Addons.Certificates.Loggers;


namespace valvivex.Addons.Certificates.Windows
{
    public class CertificateValidator : ICertificateValidation
    {

        #region ICertificateValidation Interface

        /// <summary>
        /// True is certificato è valido, false altrimenti.
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        public bool IsValid(X509Certificate2 certificate)
        {
            X509CertificateValidator validator;

            // ChainTrust accepts the certificate only when its chain builds up to a trusted root
            // authority.
            validator = X509CertificateValidator.ChainTrust;

            try
            {
                validator.Validate(certificate);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, not just a validation failure, is logged and reported as an
                // invalid certificate.
                Logger.Current.Error(ex);
                return false;
            }
        }

        #endregion
    }
}
