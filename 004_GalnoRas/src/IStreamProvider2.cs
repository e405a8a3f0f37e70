/*
 * Opens or creates Streams by int, accepts a Stream, and opens named ones.
 */
using System.IO;

internal interface IStreamProvider2
{
    Stream OpenStream(int p0);

    Stream CreateStream(int p0);

    void SetStream(Stream p0);

    void OpenNamedStream(string p0, int p1);
}
