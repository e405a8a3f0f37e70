/*
 * Maps the five ModeKind values to lowercase names and back. Encode throws ArgumentException for
 * any other value.
 */
using System;

internal sealed class ModeNameMapper : EnumConverterBase<ModeKind>
{
    public override string Encode(ModeKind v)
    {
        switch (v)
        {
            case ModeKind.Inpaint: return "inpaint";
            case ModeKind.LineArt: return "lineart";
            case ModeKind.Atan: return "atan";
            case ModeKind.Atan2: return "atan2";
            case ModeKind.Bicubic: return "bicubic";
        }
        throw new ArgumentException("unknown image convert option");
    }
    public override bool TryParse(string v, out ModeKind val)
    {
        string lowered;
        // Lowering the input makes the match case-insensitive, and a null string throws before any
        // comparison.
        lowered = v.ToLower();
        if (lowered == "inpaint") { val = ModeKind.Inpaint; return true; }
        if (lowered == "lineart") { val = ModeKind.LineArt; return true; }
        if (lowered == "atan") { val = ModeKind.Atan; return true; }
        if (lowered == "atan2") { val = ModeKind.Atan2; return true; }
        if (lowered == "bicubic") { val = ModeKind.Bicubic; return true; }
        // An unrecognised name throws instead of returning false, so callers never see a false
        // result.
        throw new ArgumentException("unknown image convert option");
    }
}
