/*
 * Logging contract with Log, Warn, Error, Debug, Trace and Notify levels, taking single strings,
 * string pairs or a triple, a flag, a DateTime, a count, a Stream, or a byte array with two
 * integers. Log, Warn and Error also have argument-less Empty forms, and Clear takes a string.
 */
using IO = System.IO;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// ComVisible(false) keeps this interface out of COM exposure even when the assembly itself is
/// COM-visible.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal interface ILogSink
{
    [MarkerAttribute2(true)]
    void Log(string p0);

    [MarkerAttribute2(true)]
    void LogEmpty();

    [MarkerAttribute2(true)]
    void Warn(string p0);

    [MarkerAttribute2(true)]
    void WarnEmpty();

    [MarkerAttribute2(true)]
    void Error(string p0);

    [MarkerAttribute2(true)]
    void ErrorEmpty();

    [MarkerAttribute2(true)]
    void Debug(string p0);

    [MarkerAttribute2(true)]
    void Trace(string p0);

    [MarkerAttribute2(true)]
    void LogFlag(string p0, bool p1);

    void Clear(string p0);

    void LogPair(string p0, string p1);

    void WarnPair(string p0, string p1);

    void LogAt(string p0, System.DateTime p1);

    void LogCount(string p0, int p1);

    [MarkerAttribute2(true)]
    void Notify(string p0);

    [MarkerAttribute2(true)]
    void LogTriple(string p0, string p1, string p2);

    [MarkerAttribute2(true)]
    void ErrorPair(string p0, string p1);

    [MarkerAttribute2(true)]
    void LogStream(IO.Stream p0);

    [MarkerAttribute2(true)]
    void LogBytes(byte[] p0, int p1, int p2);
}
