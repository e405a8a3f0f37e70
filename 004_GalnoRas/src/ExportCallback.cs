/*
 * Delegate type for callbacks that receive a string together with a Stream.
 */
using System.IO;

internal delegate void ExportCallback(string p0, System.IO.Stream p1);
