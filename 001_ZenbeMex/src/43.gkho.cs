/*
 * Extends IArchiveHolder with read and write streams and an int version.
 */
using System;
using System.IO.Compression;
using ZenbeMex.Loading;

internal interface IArchive : IArchiveHolder
{
    System.IO.Stream OpenRead();

    System.IO.Stream OpenWrite();

    int Version();
}
