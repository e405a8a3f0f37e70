/// <summary>
/// Holds list format flags and five layout states. HasFrameFlag tests bits 2 to 4 of Flags and
/// HasShadowFlag tests bits 5 to 7, so Flags 0x20 returns true only for the shadow check.
/// </summary>
internal sealed class ListFormatState2
{
    internal ushort Flags;
    internal uint ExtraFlags;
    internal bool Enabled;
    internal LayoutState4 FirstState = new LayoutState4();
    internal LayoutState4 SecondState = new LayoutState4();
    internal LayoutState4 ThirdState = new LayoutState4();
    internal LayoutState4 FourthState = new LayoutState4();
    internal LayoutState4 FifthState = new LayoutState4();

    internal bool HasFrameFlag()
    {
        return (Flags >> 2 & 7) != 0;
    }

    internal bool HasShadowFlag()
    {
        return (Flags >> 5 & 7) != 0;
    }
}
