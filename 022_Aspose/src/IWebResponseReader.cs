/*
 * Fetches text from an address, and writes web requests or HTTP responses to streams.
 */
using System;
using System.IO;
using System.Net;

internal interface IWebResponseReader {
    String FetchText(String address);
    void WriteRequest(WebRequest request, Stream stream);
    void WriteResponse(HttpWebResponse response, Stream stream);
}
