/*
 * Declares hooks for a string, for a web request with a stream, and for an HTTP response with a
 * stream.
 */
using System.IO;
using System.Net;

internal interface Authenticator
{
    string Passthrough(string value);
    void CaptureRequestMethod(WebRequest request, Stream stream);
    void ValidateResponse(HttpWebResponse response, Stream stream);
}
