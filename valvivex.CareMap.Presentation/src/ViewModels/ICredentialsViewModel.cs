namespace valvivex.CareMap.Presentation.ViewModels
{
    using System.Windows.Input;
    using System.Threading.Tasks;
    using AIS.Windows.Controls.ViewModels;
    using AIS.Windows.Controls.Views;

    /// <summary>
    /// interfaccia del viewModel per salvataggio credenziali
    /// </summary>
    public interface ICredentialsViewModel
    {

        /// <summary>
        /// comando click bottone salva
        /// </summary>
        ICommand Salva { get; set; }

        /// <summary>
        /// comando click bottone annulla
        /// </summary>
        ICommand Annulla { get; set; }

        /// <summary>
        /// stato del salvataggio
        /// </summary>
        bool? IsSaved { get; set; }

        /// <summary>
        /// indica lo username digitato dall'utente
        /// </summary>
        string Username { get; set; }

        /// <summary>
        /// indica la password digitata dall'utente
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// nome del servizio di conservazione
        /// </summary>
        string NomeServizio { get; set; }

        /// <summary>
        /// view model per l'esito del salvataggio
        /// </summary>
        ResultViewModel Result { get; set; }

        /// <summary>
        /// Richiamato dalla finestra chiamante per impostare il suo fiscalCode
        /// </summary>
        /// <param name="userFiscalCode"></param>
        Task Show( string userFiscalCode, BaseDialogWindow caller = null );

        /// <summary>
        /// Salva le credenziali dell'utente specificato.
        /// </summary>
        /// <param name="userFiscalCode"></param>
        void SaveCredentials( string userFiscalCode );

        /// <summary>
        /// Recupera le credenziali solo se nell'anno in corso.
        /// </summary>
        /// <returns>true se le credenziali presenti sono valide, false negli altri casi</returns>
        Task<bool> GetCredentials( string userFiscalCode );
    }
}
