// Namespaces that files of this assembly import and that hold no type of their own.
namespace valvivex.Integra.Model.Logs { }
namespace valvivex.Integra.Model.Exceptions { }
namespace valvivex.Integra.Model.Commons { }
namespace valvivex.Integra.Model.Referto { }
namespace valvivex.Integra.Model.Windows { }
namespace valvivex.Integra.Model.Windows.DAL { }
namespace valvivex.Integra.DAL.Linq { }
namespace valvivex.Addons.Location { }
