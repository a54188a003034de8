/*
 * Drives the CareMap window, which loads the configured portal's auto-login page through a
 * navigation source. Show resolves the view and makes this object its DataContext. It then points
 * NavigationSource at the AutoLogin page with the query string built from its argument, sets the
 * title and icon, and shows and activates the window. Closing the window navigates to about:blank.
 * Failures in Show and SetIcon are logged and not rethrown.
 */
using valvivex.AIS.Windows.Controls.Behaviors;
using valvivex.AIS.Windows.Controls.IconPack;
using valvivex.AIS.Windows.Controls.Instance;
using valvivex.AIS.Windows.Controls.ViewModels;
using valvivex.CareMap.Presentation.Views;
using System;
using System.Windows;
using System.Windows.Media;

namespace valvivex.CareMap.Presentation.ViewModels
{
    public class CareMapViewModel : DialogBaseViewModel, ICareMapViewModel
    {
        /// <summary>
        /// The portal base address, read once from the "portalUrl" setting. The page path is
        /// appended as plain text starting with "/", so a trailing slash here doubles it.
        /// </summary>
        readonly string url;
        public IClient Client { get; }

        public CareMapViewModel(IConfiguration configuration, IClient client)
        {
            this.Message = new MessageViewModel();
            this.url = configuration.Get("portalUrl");
            this.Client = client;

            // On close the navigation source is replaced with about:blank, so the portal page is
            // no longer shown.
            OnCloseWindow += (s, e) =>
            {
                NavigationSource = new NavigationWebBrowser { Url = "about:blank" };
            };
        }

        public INavigationWebBrowser NavigationSource
        {
            get { return GetValue<INavigationWebBrowser>(); }
            set { SetValue<INavigationWebBrowser>(value); }
        }
        public MessageViewModel Message
        {
            get { return GetValue<MessageViewModel>(); }
            set { SetValue<MessageViewModel>(value); }
        }
        public string Title
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public DrawingImage Icon
        {
            get { return GetValue<DrawingImage>(); }
            set { SetValue(value); }
        }

        public void Show(AutoLogin autoLogin)
        {
            try
            {
                var view = Singleton.Resolve<CareMapView>();

                view.DataContext = this;
                // The query string comes whole from autoLogin.ToQueryString and is appended
                // straight after the page path.
                NavigationSource = new NavigationWebBrowser { Url = url + "/site/Unsecure/AutoLogin.aspx" + autoLogin.ToQueryString() };
                Title = autoLogin.Title;
                SetIcon(autoLogin.Icon);

                view.Show();
                view.Activate();
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
            }
        }

        private void SetIcon(PackIconKind icon)
        {
            try
            {
                var ext = new PackIconMaterialImageSourceExtension(icon);
                ext.Brush = new SolidColorBrush(System.Windows.Media.Colors.White);
                // The Lazy is read at once, so the image is built immediately. ProvideValue gets a
                // null service provider, and any result that is not a DrawingImage leaves Icon
                // null.
                Icon = new Lazy<DrawingImage>(() => { return ext.ProvideValue(null) as DrawingImage; }).Value;
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
            }
        }
    }
}
