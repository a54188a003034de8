using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Utils;
using valvivex.CareMap.Proxy.Client;
using valvivex.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace valvivex.CareMap.Core.Processors
{
	public class MessageProcessor
	{
		private static volatile MessageProcessor _current;
		private static readonly object SyncRoot = new object();
		private readonly List<IMessageProcessor> messageProcessors;

		private MessageProcessor()
		{
			messageProcessors = new List<IMessageProcessor>();

			var retrieveProcessor = DependencyService.Get<IRetrieveMessageProcessor>();
			if (retrieveProcessor != null)
			{
				messageProcessors.Add(retrieveProcessor);
			}

			messageProcessors.AddRange(new List<IMessageProcessor>
			{
				new VersionCheckMessageProcessor(),
						new OptionsMessageProcessor(),
						new SignClientMessageProcessor(),
						new SISTMessageProcessor(new ServiceRegistry(CodiciIstatRegioni.PUGLIA)),
						new SISSMessageProcessor(new ServiceRegistry(CodiciIstatRegioni.LOMBARDIA))
			});
						 
		}

		public static MessageProcessor Current
		{
			get
			{
				if (_current == null)
				{
					lock (SyncRoot)
					{
						if (_current == null)
							_current = new MessageProcessor();
					}
				}

				return _current;
			}
		}

		public async Task<ResponseMessage> Process(RequestMessage requestMessage)
		{
			foreach (var messageProcessor in messageProcessors)
			{
				if (await messageProcessor.CanProcess(requestMessage))
				{
					try
					{
						return await messageProcessor.Process(requestMessage);
					}
					catch (CareMapException ex)
					{
						Log.Current.Error(ex, ex.Message);

						return ResponseMessage.Error(ex.Message, ex.Code);
					}
					catch (Exception ex)
					{
						Log.Current.Error(ex, ex.Message);

						return ResponseMessage.Error(ex.Message, CodeException.UNHANDLED);
					}
				}
			}

			return ResponseMessage.Empty();
		}
	}
}
