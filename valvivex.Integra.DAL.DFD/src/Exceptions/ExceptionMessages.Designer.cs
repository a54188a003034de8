namespace valvivex.Integra.DAL.DFD.Exceptions {
    /// <summary>
    ///   Classe di risorse fortemente tipizzate per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ExceptionMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionMessages() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata dalla classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("valvivex.Integra.DAL.DFD.Exceptions.ExceptionMessages", typeof(ExceptionMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse che utilizzano questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Si è verificato un errore imprevisto durante la gestione dei dati utilizzati dall&apos;applicativo.. [INTDFDDAL_02000].
        /// </summary>
        internal static string INTDFDDAL_02000 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02000", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserimento/aggiornamento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.. [INTDFDDAL_02010].
        /// </summary>
        internal static string INTDFDDAL_02010 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02010", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserimento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.. [INTDFDDAL_02020].
        /// </summary>
        internal static string INTDFDDAL_02020 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02020", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggioramento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.. [INTDFDDAL_02030].
        /// </summary>
        internal static string INTDFDDAL_02030 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02030", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Si è verificato un&apos;errore imprevisto durante la gestione dei dati relativi al paziente {0} {1}, cod fiscale: {2}. [INTDFDDAL_02040].
        /// </summary>
        internal static string INTDFDDAL_02040 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02040", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserimento del paziente: {0} {1}, cod fiscale: {2} non effettuato.. [INTDFDDAL_02050].
        /// </summary>
        internal static string INTDFDDAL_02050 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02050", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Si è verificato un&apos;errore imprevisto durante il recupero dei dati relativi al paziente {0} {1}, cod fiscale: {2}. [INTDFDDAL_02060].
        /// </summary>
        internal static string INTDFDDAL_02060 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02060", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Si è verificato un&apos;errore imprevisto durante il recupero dell&apos;elenco dei pazienti..
        /// </summary>
        internal static string INTDFDDAL_02070 {
            get {
                return ResourceManager.GetString("INTDFDDAL_02070", resourceCulture);
            }
        }
    }
}
