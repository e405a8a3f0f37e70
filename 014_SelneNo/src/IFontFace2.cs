/// <summary>
/// Describes a font face that reports its family and size, derives a face at another size, and
/// measures kerning and advance between two glyph codes.
/// </summary>
internal interface IFontFace2
{
    string FamilyName
    {
        get;
    }

    IFontFace2 WithSize(float size);

    float Size
    {
        get;
    }

    float GetKerning(int first, int second);
    float GetAdvance(int first, int second);
}
