using valvivex.Logging;
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Core.Client.Security.SSLCertificate
{
    public partial class Windows10Certificate : CertificateBase
    {
        /// <summary>
        /// A relative path, so the PFX is written and read in the process's current directory.
        /// </summary>
        readonly string sCertName = "newCert.pfx";

        public Windows10Certificate(string port, string appID) : base(port, appID)
        {
        }
        /// <summary>
        /// Deletes the http and https URL reservations and the SSL binding for Port, then removes
        /// certificates named VALVIVEX-CAREMAP from both stores; exit codes are not checked, so
        /// each step runs whatever the earlier ones returned.
        /// </summary>
        public override void UnRegister()
        {
            ExecuteProcess("netsh", $"http del urlacl url=\"http://+:{Port}/\"");
            ExecuteProcess("netsh", $"http del urlacl url=\"https://+:{Port}/\"");
            ExecuteProcess("netsh", $"http del sslcert ipport=127.0.0.1:{Port}");
            RemoveStore("VALVIVEX-CAREMAP", StoreLocation.LocalMachine, StoreName.My, StoreName.AuthRoot);
        }
        public override void Register()
        {
            UnRegister();
            try
            {
                // A leftover PFX from an earlier run is deleted so certutil writes a fresh one; a
                // failure here is only logged.
                if (File.Exists(sCertName))
                {
                    File.Delete(sCertName);
                }
            }
            catch (Exception e)
            {
                Log.Current.Error(e, e.Message);
            }
            //powershell -File vuole il percorso dello script, non il suo testo
            var script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ps1");
            File.WriteAllText(script, GetScript());
            //permette l'esecuzione dello script
            ExecuteProcess("powershell.exe", " -WindowStyle Hidden Set-ExecutionPolicy Unrestricted");
            //si esegue lo script per creare il certificato
            ExecuteProcess("powershell.exe", $" -WindowStyle Hidden -File \"{script}\"");
            // The temporary script is deleted right after it has run.
            File.Delete(script);
            //si nevuta l'esecuzione dello script
            ExecuteProcess("powershell.exe", " -WindowStyle Hidden Set-ExecutionPolicy Restricted");
            //si esporta il certicato, con una password nuova a ogni registrazione
            var password = Guid.NewGuid().ToString("N");
            // The export has to follow the script run, because the script creates the certificate
            // being exported; ReadFile below then needs this PFX file to exist, opened with the
            // same password.
            ExecuteProcess("certutil", $"-exportPFX -p {password} 813d9d2926346df3 \"{sCertName}\"");
            //si associano le varie porte di ASY ed i certificati
            using (X509Certificate2 certificate = new X509Certificate2())///si aggiungono i certificati sul sistema operativo
            {
                var rawdata = ReadFile(sCertName);
                var securestring = new SecureString();
                foreach (char c in password) securestring.AppendChar(c);
                // MachineKeySet with PersistKeySet keeps the private key in the machine key store
                // after this object is disposed, so the netsh binding can use it.
                certificate.Import(rawdata, securestring, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
                AddStore(certificate, StoreLocation.LocalMachine, StoreName.My, StoreName.AuthRoot);
                //si corregge l'urlacl
                ExecuteProcess("netsh", $"http add urlacl url=\"https://+:{Port}/\" user=everyone");
                //si aggiungono gli associa a ssl
                ExecuteProcess("netsh", $"http add sslcert ipport=127.0.0.1:{Port} certhash={certificate.Thumbprint} appid={AppID}");
            }
        }

        /// <summary>
        /// Reads the embedded PowerShell resource. If the resource is missing, the null stream
        /// makes StreamReader throw; the exception is logged and an empty string is returned, so
        /// Register writes and runs an empty script.
        /// </summary>
        private string GetScript()
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string resource = "valvivex.CareMap.Core.Resources.CertificateSCript.ps1";
                using (Stream resourceStream = asm.GetManifestResourceStream(resource))
                {
                    using (StreamReader reader = new StreamReader(resourceStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Current.Error(e, e.Message);
            }
            return string.Empty;
        }
    }
}
