/*
 * Resolves addresses and pairs a WebRequest or an HttpWebResponse with a content stream.
 */
using System.Net;

interface IHttpTransport
{
    string ResolveAddress(string address);

    void Send(System.Net.WebRequest request, System.IO.Stream content);

    void Receive(System.Net.HttpWebResponse response, System.IO.Stream content);
}
