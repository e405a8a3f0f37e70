/*
 * Contract that formats a url string and moves Stream data through a WebRequest and an
 * HttpWebResponse.
 */
using System.IO;
using System.Net;

internal interface IReportFormatter
{
    string Format(string url);

    void Send(WebRequest wreq, Stream input);

    void Receive(HttpWebResponse wresp, Stream output);
}
