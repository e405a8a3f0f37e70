/*
 * Maps the eight GarmenixJumpType members to and from their names for EnumConverterRegistry.
 * ParseEnum upper-cases its input first, so matching ignores case. FormatEnum writes the
 * Pascal-case name, which parses back to the same member. Any other text or value throws
 * ArgumentException.
 */
using System;
using Aspose.Rendering;

internal sealed class JumpTypeConverter : EnumConverterRegistry
{
    public JumpTypeConverter()
    {
    }

    protected override Enum ParseEnum(string value)
    {
        // "nextpage" and "NextPage" both match; a null string throws NullReferenceException here
        // rather than ArgumentException.
        switch (value.ToUpperInvariant())
        {
            case "NOJUMP":
                return GarmenixJumpType.NoJump;
            case "NEXTPAGE":
                return GarmenixJumpType.NextPage;
            case "PREVIOUSPAGE":
                return GarmenixJumpType.PreviousPage;
            case "FIRSTPAGE":
                return GarmenixJumpType.FirstPage;
            case "LASTPAGE":
                return GarmenixJumpType.LastPage;
            case "LASTSLIDEVIEWED":
                return GarmenixJumpType.LastSlideViewed;
            case "ENDSHOW":
                return GarmenixJumpType.EndShow;
            case "PAGENUM":
                return GarmenixJumpType.PageNum;
            default:
                throw new ArgumentException();
        }
    }

    protected override string FormatEnum(Enum value)
    {
        // Unboxing through object throws InvalidCastException when given an enum of any other
        // type.
        switch ((GarmenixJumpType)(object)value)
        {
            case GarmenixJumpType.NoJump:
                return "NoJump";
            case GarmenixJumpType.NextPage:
                return "NextPage";
            case GarmenixJumpType.PreviousPage:
                return "PreviousPage";
            case GarmenixJumpType.FirstPage:
                return "FirstPage";
            case GarmenixJumpType.LastPage:
                return "LastPage";
            case GarmenixJumpType.LastSlideViewed:
                return "LastSlideViewed";
            case GarmenixJumpType.EndShow:
                return "EndShow";
            case GarmenixJumpType.PageNum:
                return "PageNum";
            default:
                throw new ArgumentException();
        }
    }
}
