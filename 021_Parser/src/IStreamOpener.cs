/*
 * Contract that opens a Stream for a given path string.
 */
using System.IO;

internal interface IStreamOpener
{
    Stream Open(string path);
}
