/*
 * Defines byte offsets for 18 sections and wraps a stream in a BinaryWriter starting at position
 * 0.
 */
using System.IO;

internal sealed class OffsetLayout
{
    private BinaryWriter writer;

    public OffsetLayout(Stream stm)
    {
        // Setting Position requires a seekable stream.
        stm.Position = 0;
        writer = new BinaryWriter(stm);
    }

    /// <summary>
    /// Static fields initialise in declaration order, so each one can build on the one before it;
    /// moving a line would make it read 0. The steps are 4 bytes except for 12 before 08 and before
    /// 17, which gives 07 = 24, 08 = 36, 16 = 68, 17 = 80 and 18 = 84.
    /// </summary>
    internal static readonly int SectionOffset01 = 0;
    internal static readonly int SectionOffset02 = SectionOffset01 + 4;
    internal static readonly int SectionOffset03 = SectionOffset02 + 4;
    internal static readonly int SectionOffset04 = SectionOffset03 + 4;
    internal static readonly int SectionOffset05 = SectionOffset04 + 4;
    internal static readonly int SectionOffset06 = SectionOffset05 + 4;
    internal static readonly int SectionOffset07 = SectionOffset06 + 4;
    internal static readonly int SectionOffset08 = SectionOffset07 + 12;

    internal static readonly int SectionOffset09 = SectionOffset08 + 4;
    internal static readonly int SectionOffset10 = SectionOffset09 + 4;
    internal static readonly int SectionOffset11 = SectionOffset10 + 4;
    internal static readonly int SectionOffset12 = SectionOffset11 + 4;
    internal static readonly int SectionOffset13 = SectionOffset12 + 4;
    internal static readonly int SectionOffset14 = SectionOffset13 + 4;
    internal static readonly int SectionOffset15 = SectionOffset14 + 4;
    internal static readonly int SectionOffset16 = SectionOffset15 + 4;
    internal static readonly int SectionOffset17 = SectionOffset16 + 12;
    internal static readonly int SectionOffset18 = SectionOffset17 + 4;
}
