/*
 * Checks that credentials saved through the data-access layer are read back by fiscal code, and
 * that two view models start in the expected state. Membership in the StandIn collection keeps the
 * credential store inside the fixture's private folder.
 */
using valvivex.CareMap.Presentation.ViewModels;
using valvivex.WebPortal;
using Xunit;

namespace valvivex.CareMap.Presentation.Tests
{
    /// <summary>
    /// The data side of the credentials dialog and the view models that load without WPF.
    /// </summary>
    [Collection("StandIn")]
    public class CredentialsTests
    {
        [Fact]
        public void Credentials_saved_through_the_layer_are_read_back()
        {
            DataAccessHandler.GetLayer<CredentialsDataAccess>().Save(new Credentials("crplic68l63b680u") { Username = "mario", Password = "p@ss è" });

            // The code was saved in lowercase and is read back padded with spaces and in
            // uppercase, so the lookup trims and ignores case. The accented password survives the
            // round trip.
            var read = DataAccessHandler.GetLayer<CredentialsDataAccess>().Get(" CRDGNN70A01H501T ");

            Assert.Equal(new[] { "mario", "p@ss è" }, new[] { read.Username, read.Password });
            Assert.Null(DataAccessHandler.GetLayer<CredentialsDataAccess>().Get("SCZNSS27W96N374Z"));
        }

        [Fact]
        public void HealthPlatform_view_model_starts_waiting_for_authentication()
        {
            var vm = new HealthPlatformViewModel();

            Assert.True(vm.Message.IsWaiting);
            Assert.Equal("Autenticazione in corso", vm.Message.Text);
        }

        [Fact]
        public void Closing_the_CareMap_window_blanks_the_browser()
        {
            var vm = new CareMapViewModel(new Configuration { ["portalUrl"] = "http://127.0.0.1/portal" }, null);

            vm.RaiseCloseWindow();

            Assert.Equal("about:blank", vm.NavigationSource.Url);
        }
    }
}
