// Namespaces that files of this assembly import and that hold no type of their own.
namespace valvivex.Integra.Model.Exceptions { }
namespace valvivex.Integra.Model.Catalogo { }
namespace valvivex.Integra.Model.AttiClinici.Referti { }
namespace valvivex.Integra.Model.Windows { }
namespace valvivex.Integra.DAL.FSE.Fascicolo { }
