/*
 * Defines handlers that report asynchronously whether they accept a request message and that turn
 * it into a response message.
 */
using System.Threading.Tasks;
using valvivex.CareMap.Core.Messages;

namespace valvivex.CareMap.Core.Processors
{
    public interface IMessageProcessor
    {
        Task<bool> CanProcess(RequestMessage requestMessage);
        Task<ResponseMessage> Process(RequestMessage requestMessage);
    }
}
