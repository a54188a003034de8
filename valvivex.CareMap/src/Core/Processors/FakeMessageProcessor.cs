using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace valvivex.CareMap.Core.Processors
{
    public class FakeMessageProcessor : IMessageProcessor
    {

        public async Task<bool> CanProcess(string requestMessage, NameValueCollection args)
        {
            return await Task.Run(() => (requestMessage.ToLower() == "test"));
        }

        public async Task<string> Process(string requestMessage, NameValueCollection args)
        {
            return await Task.Run(() =>
            {
                return GoInException();
            }).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    throw new CareMapException(CodeException.CERTIFICATE_NOT_SELECTED, " ") ;
                }

                return task.Result;
            });
        }

        public string GoInException()
        {
            Thread.Sleep(1000);

            throw new InvalidOperationException("Eccezione");
        }

        public async Task<bool> CanProcess(RequestMessage requestMessage)
        {
            return await Task.Run(() => (requestMessage.Body.ToLower() == "test"));
        }
				public async Task<ResponseMessage> Process(RequestMessage requestMessage)
				{
					return await Task.Run(() =>
					{
						return GoInException();
					}).ContinueWith(task =>
					{
						if (task.IsFaulted)
						{
							return ResponseMessage.Error(task.Exception?.Message, CodeException.CERTIFICATE_NOT_SELECTED);
						}

						return ResponseMessage.OK(task.Result);
					});
				}
		}
}
