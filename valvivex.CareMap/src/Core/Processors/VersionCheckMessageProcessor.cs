/*
 * Answers a request whose body is "versioncheck", in any letter case, with the version string of
 * the executing assembly as a SUCCESS response.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading.Tasks;
using valvivex.CareMap.Core.Messages;
namespace valvivex.CareMap.Core.Processors
{
	public class VersionCheckMessageProcessor : IMessageProcessor
	{
		public async Task<bool> CanProcess(RequestMessage requestMessage)
		{
			return await Task.Run(delegate
			{
				// With the null-conditional, a null body compares unequal and gives false instead
				// of throwing.
				return requestMessage.Body?.ToLower() == "versioncheck";
			});
		}

		/// <summary>
		/// String-based variant that returns the same version text. Neither requestMessage nor args
		/// is read.
		/// </summary>
		public async Task<string> Process(string requestMessage, NameValueCollection args)
		{
			return await Task.Run(delegate
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				return executingAssembly.GetName().Version.ToString();
			});
		}

		public async Task<ResponseMessage> Process(RequestMessage requestMessage)
		{
			return await Task.Run(delegate
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				return ResponseMessage.OK(executingAssembly.GetName().Version.ToString());
			});
		}
	}
}
