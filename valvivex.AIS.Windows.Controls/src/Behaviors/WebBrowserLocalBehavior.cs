/*
 * Lets a WPF WebBrowser show content set through attached properties: a PDF given as bytes, an
 * HTML string, or a local file path. PDF bytes are written to a new temporary file, and the
 * browser opens that file. The owning window's Deactivated event later blanks the browser and
 * deletes the file. HTML is rendered directly from the string. A local file opens only when its
 * extension passes the FileAssociation check, and otherwise the browser shows a blank page.
 */
using valvivex.AIS.Windows.Controls.Common;
using valvivex.AIS.Windows.Controls.Utils;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    public class WebBrowserLocalBehavior
    {
        #region Navigazioe to PDF
        //Using a DependencyProperty as the backing store for NavigateToPDFroperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NavigateToPDFroperty =
            DependencyProperty.RegisterAttached("ByteArray", typeof(byte[]), typeof(WebBrowserLocalBehavior), new PropertyMetadata(new PropertyChangedCallback(OnByteArrayPDFChanged)));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static byte[] GetByteArray(DependencyObject dependencyObject)
        {
            return (byte[])dependencyObject.GetValue(NavigateToPDFroperty);
        }

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static void SetByteArray(DependencyObject dependencyObject, byte[] value)
        {
            dependencyObject.SetValue(NavigateToPDFroperty, value);
        }

        private static void OnByteArrayPDFChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WebBrowser webBrowser)
            {
                // The browser is blanked first, so a null array leaves an empty page.
                webBrowser.Navigate(new Uri("about:blank"));

                byte[] byteArray = e.NewValue as byte[];
                if (byteArray != null)
                {
                    // The temporary file is removed by Window_Deactivated, so that handler goes on
                    // the window that holds the browser.
                    Window.GetWindow(d).Deactivated += Window_Deactivated;                    
                    string path = SaveDocument(byteArray);
                    webBrowser.Navigate(new Uri("file:///" + path));
                }
            }
        }

        private static void Window_Deactivated(object sender, EventArgs e)
        {
            // The handler acts only when the window deactivates while it is no longer visible,
            // such as when it is hidden. A plain change of focus does nothing.
            if (sender is Window win && win.Visibility != Visibility.Visible)
            {
                WebBrowser target = win.FindVisualChildren<WebBrowser>().FirstOrDefault();
                // No browser or a null Source gives a null path. File.Delete then throws, and the
                // exception is caught and logged below.
                string sourceTarget = target?.Source?.LocalPath;
                // The browser first leaves the file. The handler then unsubscribes itself, so
                // cleanup runs once per subscription.
                target?.Navigate("about:blank");
                win.Deactivated -= Window_Deactivated;

                CancellationTokenSource ctss = new CancellationTokenSource();
                Task.Factory.StartNew(async () =>
                {
                    // Deletion runs 10 seconds later on a background task. Any failure, including
                    // a null path, is only logged.
                    await Task.Delay(10000, ctss.Token);

                    try
                    {
                        File.Delete(sourceTarget);
                    }
                    catch (Exception ex)
                    {                        
                        Logger.Error(ex.Message);
                    }
                    return true;
                });
            }
        }


        private static string SaveDocument(byte[] documento)
        {
            // A random name gets a .pdf extension and goes into the user's temp folder. All bytes
            // are written, and the full path is returned for navigation.
            string path = Path.GetRandomFileName();
            path = Path.ChangeExtension(path, ".pdf");
            path = Path.Combine(Path.GetTempPath(), path);

            using (FileStream fs = File.Create(path))
            {
                fs.Write(documento, 0, documento.Length);
            }

            return path;
        }
        #endregion Navigate To PDF

        #region Navigazione Html document
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached("Html", typeof(string), typeof(WebBrowserLocalBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

        [AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        private static void OnHtmlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // A null value shows a single non-breaking space, which gives an empty-looking page.
            if (dependencyObject is WebBrowser webBrowser)
                webBrowser.NavigateToString(e.NewValue as string ?? "&nbsp;");
        }
        #endregion

        #region Navigazione su file locale
        public static readonly DependencyProperty LocalFileProperty =
            DependencyProperty.RegisterAttached("LocalFile", typeof(string), typeof(WebBrowserLocalBehavior), new PropertyMetadata(OnLocalFileChanged));

        public static string GetLocalFile(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(LocalFileProperty);
        }
        
        public static void SetLocalFile(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(LocalFileProperty, value);
        }

        private static void OnLocalFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser webBrowser = (WebBrowser)d;
            // A path is opened only if it is non-empty and VerifiedFileAssociation accepts its
            // extension. Path.GetExtension passes the extension with its dot, for example ".pdf".
            // Any other value blanks the browser.
            if ((e.NewValue is string path) && !string.IsNullOrEmpty(path) && FileAssociation.VerifiedFileAssociation(Path.GetExtension(path)))
            {
                webBrowser.Navigate(new Uri("file:///" + path));
            }
            else
            {
                webBrowser.Navigate(new Uri("about:blank"));
            }
        }

        #endregion
    }
}
