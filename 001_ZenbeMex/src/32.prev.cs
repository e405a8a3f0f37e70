/*
 * Pairs an initialiser taking a bool and ICipherParameters with two overload families, Process and
 * Process2. Both families cover whole arrays, array slices and writes into an output array at an
 * offset, and only Process also takes a single byte. Finish returns a byte array, and Reset takes
 * no arguments.
 */
using System.IO.Compression;

internal interface IStreamCodec
{
    string Process();

    void Process(bool z, ICipherParameters p0);

    int Count();

    int Process(int p0);

    int Process2(int p0);

    byte[] Process(byte p0);

    int Process(byte p0, byte[] p1, int p2);

    byte[] Process(byte[] array);

    byte[] Process(byte[] array, int offset, int count);

    int Process(byte[] p0, byte[] p1, int p2);

    int Process(byte[] p0, int p1, int p2, byte[] p3, int p4);

    byte[] Finish();

    byte[] Process2(byte[] array);

    byte[] Process2(byte[] array, int offset, int count);

    int Process(byte[] p0, int p1);

    int Process2(byte[] p0, byte[] p1, int p2);

    int Process2(byte[] p0, int p1, int p2, byte[] p3, int p4);

    void Reset();
}
