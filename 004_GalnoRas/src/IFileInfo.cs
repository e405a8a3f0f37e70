/*
 * File entry with name, path, modification time, size and stored size, plus calls to open a Stream
 * and to delete.
 */
using System;
using System.IO;

internal interface IFileInfo
{
    string FileName();

    string FilePath();

    System.DateTime Modified();

    long Size();

    long StoredSize();

    System.IO.Stream OpenStream();

    void Delete();
}
