/*
 * Backs a modal dialog that edits the stored CareMap username and password for one user fiscal
 * code. Show first loads any saved credentials, then records the fiscal code, makes a given caller
 * the owner and sets the window topmost, and blocks in ShowDialog. Salva is enabled only when both
 * fields hold non-blank text; it saves under the recorded code, sets Result to Save and closes.
 * Annulla sets Result to Close and closes without saving. IsSaved starts null and becomes true or
 * false once credentials are loaded or saved.
 */
using valvivex.AIS.Windows.Controls.Commands;
using valvivex.AIS.Windows.Controls.Instance;
using valvivex.AIS.Windows.Controls.ViewModels;
using valvivex.AIS.Windows.Controls.Views;
using valvivex.CareMap.Presentation.Views;
using valvivex.WebPortal;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace valvivex.CareMap.Presentation.ViewModels
{
    public class CredentialsViewModel : DialogBaseViewModel, ICredentialsViewModel
    {
        string UserFiscalCode { get; set; }

        public ICommand Salva { get; set; }
        public ICommand Annulla { get; set; }
        /// <summary>
        /// The view is created together with the view model and reused by each call to Show.
        /// </summary>
        private readonly CredentialsView view = new CredentialsView();

        public CredentialsViewModel()
        {
            IsSaved = null;
            NomeServizio = "CareMap"; 
            Annulla = new DelegateCommand
            {
                ExecuteDelegate = o => { Result = ResultViewModel.Close; CloseWindow.Execute(view); },
                CanExecuteDelegate = o => { return true; }
            };
            // Saving happens before Result is set and the window closes, so the record is stored
            // by the time ShowDialog in Show returns.
            Salva = new DelegateCommand
            {
                ExecuteDelegate = o => { SaveCredentials(UserFiscalCode); Result = ResultViewModel.Save; CloseWindow.Execute(view); },
                CanExecuteDelegate = o => { return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password); }
            };
        }

        public async Task Show(string userFiscalCode, BaseDialogWindow caller = null)
        {
            await GetCredentials(userFiscalCode);
            // The fiscal code is recorded only after loading finishes, and Salva saves under this
            // value.
            UserFiscalCode = userFiscalCode;

            //Show window
            if (caller != null)
            {
                view.Owner = caller;
                view.Topmost = true;
            }
            view.DataContext = this;
            view.ShowDialog();
        }

        public async Task<bool> GetCredentials(string userFiscalCode)
        {
            // The lookup runs through Task.Run, and Username, Password and IsSaved are assigned
            // from that task's thread.
            return await Task.Run<bool>(() =>
            {
                var credentials = DataAccessHandler.GetLayer<CredentialsDataAccess>().Get(userFiscalCode);
                Username = credentials?.Username;
                Password = credentials?.Password;
                // A missing record, or one with a blank username or password, yields false.
                IsSaved = (!string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password));
                return IsSaved.Value;
            });
        }

        public void SaveCredentials(string userFiscalCode)
        {
            //Save credentials
            DataAccessHandler.GetLayer<CredentialsDataAccess>().Save(new Credentials(userFiscalCode) { Username = Username, Password = Password });
            // IsSaved becomes true without reading the store back.
            IsSaved = true;
        }

        public string NomeServizio
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Username
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public string Password
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
        public bool? IsSaved
        {
            get { return GetValue<bool?>(); }
            set { SetValue(value); }
        }

        public ResultViewModel Result
        {
            get { return GetValue<ResultViewModel>(); }
            set { SetValue(value); }
        }
    }
}
