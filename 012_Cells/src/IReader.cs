/*
 * Contract with int-count Read and Skip, each returning an int, plus a GetStream that returns a
 * Stream.
 */
using System.IO;

internal interface IReader
{
    int Read(int nCount);

    int Skip(int nCount);

    Stream GetStream();
}
