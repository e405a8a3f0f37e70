/*
 * Creates a MemoryStream from an EntryKey.
 */
using System.IO;
using ZenbeMex.Fonts;

internal interface IStreamFactory2
{
    MemoryStream CreateStream(EntryKey filedata);
}
