using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace valvivex.CareMap.Core.Processors
{
    public class OptionsMessageProcessor : IMessageProcessor
    {
        public async Task<bool> CanProcess(RequestMessage requestMessage)
        {
            return await Task.Run(() => (requestMessage.HttpMethod.ToLower() == "options"));
        }

        public async Task<ResponseMessage> Process(RequestMessage requestMessage)
        {
            return await Task.Run(() =>
            {
                return ResponseMessage.Empty(
                new NameValueCollection()
                    {
                        { "Allow", "OPTIONS, GET, HEAD, POST" },
                        { "Access-Control-Allow-Origin", "*" },
                        { "Access-Control-Allow-Methods", "POST, GET, OPTIONS" },
                        { "Access-Control-Allow-Headers", "Content-Type, Accept, , X-Requested-With, saml, codicefiscalemedico, ruolo, numeroregionalemedico, codicefiscalepaziente, codicestruttura, descrizionestruttura, consensopaziente, oscuradocumento" },
                        { "Access-Control-Expose-Headers", "saml, codicefiscalemedico, ruolo, numeroregionalemedico, codicefiscalepaziente, codicestruttura, descrizionestruttura, consensopaziente, oscuradocumento" },
                        { "Vary", "Accept-Encoding, Origin" }
                    }
                );
            });
        }
    }
}
