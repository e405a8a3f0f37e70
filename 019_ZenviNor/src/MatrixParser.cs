/// <summary>
/// Reads a 3x3 matrix written as parenthesised rows and fills it row by row, three doubles per row.
/// Each opening and closing bracket is checked, and any mismatch throws an exception with the same
/// resource message. Rows read before a failure stay written into the matrix.
/// </summary>
internal sealed class MatrixParser : TransformMatrix3
{
  public void ParseMatrix(IWhipDataReader reader)
  {
    reader.SkipWhitespace();
    // Two '(' must follow each other directly, because whitespace is skipped only before the first
    // one.
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    this.GetMatrix()[0, 0] = reader.ReadDouble();
    this.GetMatrix()[0, 1] = reader.ReadDouble();
    this.GetMatrix()[0, 2] = reader.ReadDouble();
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != ')')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    // Whitespace is skipped between rows, but each row's brackets and values are read back to
    // back.
    reader.SkipWhitespace();
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    this.GetMatrix()[1, 0] = reader.ReadDouble();
    this.GetMatrix()[1, 1] = reader.ReadDouble();
    this.GetMatrix()[1, 2] = reader.ReadDouble();
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != ')')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    reader.SkipWhitespace();
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != '(')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    this.GetMatrix()[2, 0] = reader.ReadDouble();
    this.GetMatrix()[2, 1] = reader.ReadDouble();
    this.GetMatrix()[2, 2] = reader.ReadDouble();
    if (System.Convert.ToChar(reader.ReadBytes(1)[0]) != ')')
      throw new System.Exception(ResourceStrings2.GetString(-923366145));
    reader.SetOffset(1);
  }
}
