/*
 * Forwards each call to Dispatcher and returns the result's ToString, or null.
 */
namespace valvivex.Integra.Controllers
{
    public class IntegraService : IIntegraService
    {
        public string SendAction(string action, string data)
        {
            return Dispatcher.SendAction(action, data)?.ToString();
        }
    }
}
