/// <summary>
/// Holds the text, underline, size, highlight and style of one run and reports its kind as TextRun.
/// WriteTo writes the header into the row at index, a pooled label into column 4 and, when a sheet
/// is referenced, its name into column 5, then returns the next row index.
/// </summary>
sealed class TextRunSpec : CellEntry
{
	internal string Text;
	internal bool Underline;
	internal int Size;
	internal bool Highlighted;
	internal ValueKind9 Style;
	
	public ValueKind9 GetStyle() 
	{
		return Style;
	}
	
	public string GetText()
	{
		return Text;
	}
	
	public int GetSize()
    {
        return Size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind3 GetRunKind()
    {
        return ItemKind3.TextRun;
    }

    internal override int WriteTo(Worksheet2 sheet, int index, ExportRequest request)
    {
        Row row = sheet.GetRows()[index];
        WriteHeader(row);
        int column = 4;
        row[column++].SetValue(StringPool.Lookup(-188064433));
        Worksheet3 target = GetReferencedSheet();
        if (target != null)
        {
            row[column].SetValue(target.GetName());
        }
        return index + 1;
    }
}
