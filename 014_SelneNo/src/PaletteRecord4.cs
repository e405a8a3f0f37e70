/// <summary>
/// Reads from the bit stream, after the base block header, a 16-bit count and then that many
/// PlaceholderBlock3 entries in order. GetDescription reports the block type in a fixed message.
/// </summary>
internal class PaletteRecord4 : FlaggedBlock
{
    private ushort count;
    private PlaceholderBlock3[] blocks;

    public PaletteRecord4(BitReader4 stream, ulong level) : base(stream, BlockKind.KPLBM, level)
    {
        count = (ushort)stream.ReadBits(16);
        blocks = new PlaceholderBlock3[count];
        for (var i = 1; i <= count; i++)
        {
            blocks[i - 1] = new PlaceholderBlock3(stream);
        }
    }

    public string GetDescription()
    {
        return string.Format("MASK_GROUP_START ({0}) (Starts a new masking region)", this.type);
    }
}
