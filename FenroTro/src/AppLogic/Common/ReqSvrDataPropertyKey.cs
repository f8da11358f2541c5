/*
 * Names the request property that carries the sender's GUID as a string.
 */
using System;

namespace FenroTro.AppLogic.Common
{
    public class ReqSvrDataPropertyKey
    {
        public const string SENDER_GUID = "sender_guid_str";                                 // 유저 ID (Guid.ToString() string).
        
        public ReqSvrDataPropertyKey() {}
    }
}
