/*
 * Disposable output session with readiness and OutputFormat queries, string-taking SetReady and
 * SetOutputFormat, and open, write, rename, flush and reset calls.
 */
using System;

internal interface IOutputSession : System.IDisposable
{
    bool IsReady();

    GalnoRas.Search.Options.OutputFormat OutputFormat();

    void SetReady(string p0);

    void SetOutputFormat(string p0);

    void Open(string p0);

    void Write(string p0);

    void Rename(string p0);

    void Flush();

    void Reset();
}
