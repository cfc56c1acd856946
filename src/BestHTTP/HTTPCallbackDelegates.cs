/*
 * Declares the delegate signatures for request hooks: before headers are sent, on completion, on
 * download and upload progress, per header while enumerating, before a redirect, and when a
 * connection is recycled.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// Progress handlers get two longs: the count so far and the total length.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    /// <summary>
    /// Unlike the others it returns a bool, so the handler gives an answer about the redirect to
    /// redirectUri.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
