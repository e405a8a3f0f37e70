/*
 * Indexed offsets and lengths over one underlying Stream.
 */
using System.IO;

internal interface IResponseBuilder
{
    int GetOffset(int index);
    int GetLength(int index);
    Stream GetStream();
}
