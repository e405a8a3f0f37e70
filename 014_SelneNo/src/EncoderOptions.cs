/*
 * Groups nine byte and two bool public settings; the empty constructor leaves every byte at 0 and
 * both bools false.
 */
using System;

///  <summary>
/// Represents the encoder options.
///  </summary>
internal sealed class EncoderOptions
{
    public byte Depth;
    public byte Channels;
    public byte Predictor;
    public byte Filter;
    public byte Flags;
    public byte Mode;
    public bool UseAlpha;
    public byte Threshold;
    public byte Reserved;
    public byte TileSize;
    public bool Progressive;

    public EncoderOptions()
    {
    }
}
