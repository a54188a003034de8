namespace valvivex.Integra.DAL.Exceptions {
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ExceptionMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExceptionMessages() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("valvivex.Integra.DAL.Exceptions.ExceptionMessages", typeof(ExceptionMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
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

        internal static string INTDAL_02000 {
            get {
                return ResourceManager.GetString("INTDAL_02000", resourceCulture);
            }
        }

        internal static string INTDAL_02010 {
            get {
                return ResourceManager.GetString("INTDAL_02010", resourceCulture);
            }
        }
        
        internal static string INTDAL_02020 {
            get {
                return ResourceManager.GetString("INTDAL_02020", resourceCulture);
            }
        }
        
        internal static string INTDAL_02030 {
            get {
                return ResourceManager.GetString("INTDAL_02030", resourceCulture);
            }
        }
        
        internal static string INTDAL_02040 {
            get {
                return ResourceManager.GetString("INTDAL_02040", resourceCulture);
            }
        }
        
        internal static string INTDAL_02050 {
            get {
                return ResourceManager.GetString("INTDAL_02050", resourceCulture);
            }
        }
        
        internal static string INTDAL_02060 {
            get {
                return ResourceManager.GetString("INTDAL_02060", resourceCulture);
            }
        }
        
        internal static string INTDAL_02070 {
            get {
                return ResourceManager.GetString("INTDAL_02070", resourceCulture);
            }
        }
        
        internal static string INTDAL_02080 {
            get {
                return ResourceManager.GetString("INTDAL_02080", resourceCulture);
            }
        }
        
        internal static string INTDAL_02090 {
            get {
                return ResourceManager.GetString("INTDAL_02090", resourceCulture);
            }
        }
        
        internal static string INTDAL_02100 {
            get {
                return ResourceManager.GetString("INTDAL_02100", resourceCulture);
            }
        }
        
        internal static string INTDAL_02110 {
            get {
                return ResourceManager.GetString("INTDAL_02110", resourceCulture);
            }
        }
        
        internal static string INTDAL_02120 {
            get {
                return ResourceManager.GetString("INTDAL_02120", resourceCulture);
            }
        }
        
        internal static string INTDAL_02130 {
            get {
                return ResourceManager.GetString("INTDAL_02130", resourceCulture);
            }
        }
        
        internal static string INTDAL_02140 {
            get {
                return ResourceManager.GetString("INTDAL_02140", resourceCulture);
            }
        }
        
        internal static string INTDAL_02150 {
            get {
                return ResourceManager.GetString("INTDAL_02150", resourceCulture);
            }
        }
        
        internal static string INTDAL_02160 {
            get {
                return ResourceManager.GetString("INTDAL_02160", resourceCulture);
            }
        }
        
        internal static string INTDAL_02170 {
            get {
                return ResourceManager.GetString("INTDAL_02170", resourceCulture);
            }
        }
        
        internal static string INTDAL_02180 {
            get {
                return ResourceManager.GetString("INTDAL_02180", resourceCulture);
            }
        }
        
        internal static string INTDAL_02190 {
            get {
                return ResourceManager.GetString("INTDAL_02190", resourceCulture);
            }
        }
        
        internal static string INTDAL_02200 {
            get {
                return ResourceManager.GetString("INTDAL_02200", resourceCulture);
            }
        }
        
        internal static string INTDAL_02210 {
            get {
                return ResourceManager.GetString("INTDAL_02210", resourceCulture);
            }
        }
        
        internal static string INTDAL_02220 {
            get {
                return ResourceManager.GetString("INTDAL_02220", resourceCulture);
            }
        }
        
        internal static string INTDAL_02230 {
            get {
                return ResourceManager.GetString("INTDAL_02230", resourceCulture);
            }
        }
        
        internal static string INTDAL_02240 {
            get {
                return ResourceManager.GetString("INTDAL_02240", resourceCulture);
            }
        }
        
        internal static string INTDAL_02250 {
            get {
                return ResourceManager.GetString("INTDAL_02250", resourceCulture);
            }
        }
        
        internal static string INTDAL_02260 {
            get {
                return ResourceManager.GetString("INTDAL_02260", resourceCulture);
            }
        }
        
        internal static string INTDAL_02270 {
            get {
                return ResourceManager.GetString("INTDAL_02270", resourceCulture);
            }
        }
        
        internal static string INTDAL_02280 {
            get {
                return ResourceManager.GetString("INTDAL_02280", resourceCulture);
            }
        }
        
        internal static string INTDAL_02290 {
            get {
                return ResourceManager.GetString("INTDAL_02290", resourceCulture);
            }
        }
        
        internal static string INTDAL_02300 {
            get {
                return ResourceManager.GetString("INTDAL_02300", resourceCulture);
            }
        }
        
        internal static string INTDAL_02310 {
            get {
                return ResourceManager.GetString("INTDAL_02310", resourceCulture);
            }
        }
        
        internal static string INTDAL_02320 {
            get {
                return ResourceManager.GetString("INTDAL_02320", resourceCulture);
            }
        }
        
        internal static string INTDAL_02321 {
            get {
                return ResourceManager.GetString("INTDAL_02321", resourceCulture);
            }
        }
        
        internal static string INTDAL_02330 {
            get {
                return ResourceManager.GetString("INTDAL_02330", resourceCulture);
            }
        }
        
        internal static string INTDAL_02340 {
            get {
                return ResourceManager.GetString("INTDAL_02340", resourceCulture);
            }
        }
        
        internal static string INTDAL_02341 {
            get {
                return ResourceManager.GetString("INTDAL_02341", resourceCulture);
            }
        }
        
        internal static string INTDAL_02342 {
            get {
                return ResourceManager.GetString("INTDAL_02342", resourceCulture);
            }
        }
        
        internal static string INTDAL_02343 {
            get {
                return ResourceManager.GetString("INTDAL_02343", resourceCulture);
            }
        }
        
        internal static string INTDAL_02344 {
            get {
                return ResourceManager.GetString("INTDAL_02344", resourceCulture);
            }
        }
        
        internal static string INTDAL_02350 {
            get {
                return ResourceManager.GetString("INTDAL_02350", resourceCulture);
            }
        }
        
        internal static string INTDAL_02360 {
            get {
                return ResourceManager.GetString("INTDAL_02360", resourceCulture);
            }
        }
        
        internal static string INTDAL_02370 {
            get {
                return ResourceManager.GetString("INTDAL_02370", resourceCulture);
            }
        }
        
        internal static string INTDAL_02375 {
            get {
                return ResourceManager.GetString("INTDAL_02375", resourceCulture);
            }
        }
        
        internal static string INTDAL_02380 {
            get {
                return ResourceManager.GetString("INTDAL_02380", resourceCulture);
            }
        }
        
        internal static string INTDAL_02385 {
            get {
                return ResourceManager.GetString("INTDAL_02385", resourceCulture);
            }
        }
        
        internal static string INTDAL_02390 {
            get {
                return ResourceManager.GetString("INTDAL_02390", resourceCulture);
            }
        }
        
        internal static string INTDAL_02395 {
            get {
                return ResourceManager.GetString("INTDAL_02395", resourceCulture);
            }
        }
    }
}
