/*
 * Serves as a base for platform-specific helpers that register a certificate for a local HTTPS
 * endpoint. Subclasses implement Register, UnRegister and Validate, and use the shared helpers
 * here to run command-line tools, read a certificate file and add, remove or look up certificates
 * in Windows certificate stores. Lookups by name go through FindByName, which narrows the
 * platform's subject-name search to an exact simple-name match.
 */
using valvivex.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace valvivex.CareMap.Core.Client.Security.SSLCertificate
{
    public abstract class CertificateBase
    {
        /// <summary>
        /// Port and AppID are kept for subclasses, which put them into netsh commands.
        /// </summary>
        internal string Port { get; set; }
        internal string AppID { get; set; }

        public CertificateBase(string port, string appID)
        {
            Port = port;
            AppID = appID;
        }

        public abstract void UnRegister();
        public abstract void Register();
        public abstract Boolean Validate();
        /// <summary>
        /// Runs a program without a window, waits for it to exit and logs its exit code and
        /// standard output; a non-zero exit code is only logged, never raised.
        /// </summary>
        public void ExecuteProcess(string filename, string arguments)
        {
            using (Process process = new Process())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(filename, arguments)
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                process.StartInfo = startInfo;
                process.Start();
                // Standard error is drained asynchronously while standard output is read to the
                // end, so neither pipe can fill up and block the child; no handler is attached, so
                // the error text is discarded.
                process.BeginErrorReadLine();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Log.Current.Information($"Result: {process.ExitCode} - Response: {output}");
            }
        }
        /// <summary>
        /// Reads the whole file into a buffer sized to the file length.
        /// </summary>
        internal static byte[] ReadFile(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            int size = (int)fs.Length;
            byte[] rawData = new byte[size];
            size = fs.Read(rawData, 0, size);
            fs.Close();
            return rawData;
        }
        /// <summary>
        /// Adds the same certificate to each named store at the given location, opening and closing
        /// each store in turn.
        /// </summary>
        internal void AddStore(X509Certificate2 certificate, StoreLocation storeLocation, params StoreName[] storesName)
        {
            List<X509Store> stores = new List<X509Store>();
            foreach (StoreName store in storesName)
            {
                stores.Add(new X509Store(store, storeLocation));
            }
            foreach (X509Store store in stores)
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                store.Close();
            }
        }
        /// <summary>
        /// Removes from each named store every certificate whose simple name equals subjectName,
        /// ignoring case; a store with no match is left unchanged.
        /// </summary>
        internal void RemoveStore(String subjectName, StoreLocation storeLocation, params StoreName[] storesName)
        {
            List<X509Store> stores = new List<X509Store>();
            foreach (StoreName store in storesName)
            {
                stores.Add(new X509Store(store, storeLocation));
            }
            foreach (X509Store store in stores)
            {
                store.Open(OpenFlags.ReadWrite);
                var certificateCollection = FindByName(store, subjectName);
                store.RemoveRange(certificateCollection);
                store.Close();
            }
        }
        /// <summary>
        /// Returns true when at least one certificate in the store has a simple name that exactly
        /// matches subjectName, ignoring case.
        /// </summary>
        internal Boolean ExistsCertificate(string subjectName, StoreName storeName, StoreLocation storeLocation)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            var isValid = FindByName(store, subjectName).Count > 0 ? true : false;
            store.Close();
            return isValid;
        }
        // FindBySubjectName also takes the certificates whose name only contains subjectName
        private static X509Certificate2Collection FindByName(X509Store store, string subjectName) =>
            new X509Certificate2Collection(store.Certificates.Find(X509FindType.FindBySubjectName, subjectName, false).Cast<X509Certificate2>()
                .Where(c => string.Equals(c.GetNameInfo(X509NameType.SimpleName, false), subjectName, StringComparison.OrdinalIgnoreCase)).ToArray());
    }
}
