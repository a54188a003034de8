using Microsoft.Win32;
using System;

namespace valvivex.AIS.Windows.Controls.Common
{
    public static class FileAssociation
    {
        /// <summary>
        /// True when a program is registered for the extension (e.g. ".pdf"): the extension key
        /// under HKEY_CLASSES_ROOT names a ProgID.
        /// </summary>
        public static bool VerifiedFileAssociation(string extension)
        {
            try
            {
                if (string.IsNullOrEmpty(extension))
                    return false;
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    return !string.IsNullOrEmpty(key?.GetValue(null) as string);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
