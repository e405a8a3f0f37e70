/// <summary>
/// Ten public int PANOSE digits, in the same order that EmfPanoseReader reads the EmfPanose bytes.
/// </summary>
internal sealed class PanoseDigitSet
{
    public int FamilyType;

    public int SerifStyle;

    public int Weight;

    public int Proportion;

    public int Contrast;

    public int StrokeVariation;

    public int ArmStyle;

    public int Letterform;

    public int Midline;

    public int XHeight;
}
