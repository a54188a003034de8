using System.ServiceModel;

namespace valvivex.Integra.Controllers
{
    /// <summary>
    /// The local service of the host: one operation that hands a "Controller/Action" route to the Dispatcher.
    /// </summary>
    [ServiceContract]
    public interface IIntegraService
    {
        [OperationContract]
        string SendAction(string action, string data);
    }
}
