/*
 * Extends IBlockStream with an int size and an IHashSource accessor.
 */
using System.IO.Compression;
using ZenbeMex.Drawing.Charts;

internal interface IBufferedSource : IBlockStream
{
    int Size();

    IHashSource Source();
}
