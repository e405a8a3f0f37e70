/// <summary>
/// Reads paragraph alignment, indents, spacing and line spacing. Setters exist only for alignment,
/// left indent, space before and the line spacing value, and alignment is set as an int.
/// </summary>
internal interface IParagraphFormat
{
    LineBox GetAlignment();

    int GetIndentLeft();

    void SetAlignment(int value);

    int GetSpaceBefore();

    int GetSpaceAfter();

    void SetIndentLeft(int value);

    int GetIndentRight();

    void SetSpaceBefore(int value);

    CellLayout2 GetLineSpacing();

    double GetLineSpacingValue();

    void SetLineSpacingValue(double value);
}
