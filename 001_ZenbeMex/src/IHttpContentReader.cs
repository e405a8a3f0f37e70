/*
 * Reads text from an address, and copies WebRequest or HttpWebResponse data into a given output
 * stream.
 */
using System.IO;
using System.Net;

internal interface IHttpContentReader
{
    string ReadText(string address);

    void CopyRequest(WebRequest request, Stream output);

    void CopyResponse(HttpWebResponse response, Stream output);
}
