/*
 * Supplies a single ID3v2 tag frame through GetFrame, taking no arguments at all.
 */
using GalnoRas.Metadata.Formats.Audio;

internal interface ITagSource
{
    ID3V2TagFrame GetFrame();
}
