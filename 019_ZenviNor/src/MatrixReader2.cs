/// <summary>
/// Parses a 4x4 matrix written as a parenthesised group of four parenthesised groups of four
/// doubles, and throws if the next non-whitespace byte is not '('. The ReadSize value taken after
/// each '(' is passed to SetOffset when that group ends.
/// </summary>
internal sealed class MatrixReader2 : Matrix43
{
    private int matrixSize;
    private int columnSize;
    public void ReadMatrix(IWhipDataReader reader)
    {
        reader.SkipWhitespace();
        if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(') throw new System.Exception(ResourceStrings2.GetString(-923366145));
        matrixSize = reader.ReadSize();
        ReadColumn(reader, 0);
        ReadColumn(reader, 1);
        ReadColumn(reader, 2);
        ReadColumn(reader, 3);
        reader.SetOffset(matrixSize);
    }

    private void ReadColumn(IWhipDataReader reader, int column)
    {
        reader.SkipWhitespace();
        if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(') throw new System.Exception(ResourceStrings2.GetString(-923366145));
        columnSize = reader.ReadSize();
        // The four values fill rows 0 to 3 of one column, so the input is column-major.
        GetElements()[0, column] = (float)reader.ReadDouble();
        GetElements()[1, column] = (float)reader.ReadDouble();
        GetElements()[2, column] = (float)reader.ReadDouble();
        GetElements()[3, column] = (float)reader.ReadDouble();
        reader.SetOffset(columnSize);
    }
}
