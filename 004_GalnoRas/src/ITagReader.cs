/*
 * Reads an ID3v2 tag frame from a Stream for a given Id3Version.
 */
using GalnoRas.Metadata.Formats.Audio;
using System.IO;

internal interface ITagReader
{
    ID3V2TagFrame ReadFrame(Stream p0, Id3Version p1);
}
