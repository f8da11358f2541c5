/*
 * Receives a server HTTP response together with its serialized data and the request's property
 * dictionary.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace FenroTro.AppLogic.Systems
{
    public interface IServerConnectionHandler
    {
        void HandleResponse(HttpResponseMessage http_res_msg, string serialized_data, Dictionary<string, object> dic_req_property);
    }
}
