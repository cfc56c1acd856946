/*
 * Pluggable JSON codec: encodes any object to a string and decodes a JSON message into a
 * string-keyed dictionary.
 */
using System.Collections.Generic;

using BestHTTP;
using BestHTTP.Decompression.Zlib;
using BestHTTP.Logger;

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}
