using System;
using System.IO;

/// <summary>
/// Stores information about cad file.
/// </summary>
internal sealed class HeaderReader24
{
    #region Fields

    private int insertionBase;
    private int pointDisplaySize;
    private int codePage;
    private short unitFormat;
    private int version;
    private int pointDisplayMode;
    /// <summary>
    /// Used when the header has no $LTSCALE line.
    /// </summary>
    private short linetypeScale = 31;

    #endregion

    #region Publics

    /// <summary>
    /// Initializes a new instance of the class.
    /// Fills the object according to the header's content.
    /// </summary>
    public HeaderReader24(StreamReader reader)
    {
        while (true)
        {
            string line = reader.ReadLine();
            // Reading stops at the end of the section or the end of the stream.
            if (line == null || String.Equals(line.Trim(), "ENDSEC"))
                break;

            // The separator is the two-character text space plus tab, not either character, so
            // lines must contain that exact sequence to split.
            string[] valPair = line.Split(new string[] { " \t" }, StringSplitOptions.RemoveEmptyEntries);
            var name = valPair[0].Trim();
            switch (name)
            {
                case "$ACADVER":
                    // Keeps only the digits after the first 'R'; with no 'R' IndexOf gives -1, so
                    // nothing is removed.
                    version = int.Parse(valPair[1].Remove(0, valPair[1].IndexOf("R") + 1));
                    break;
                case "$DWGCODEPAGE":
                    // The parsers throw on text that is not an integer, and on a line with no
                    // value part.
                    codePage = int.Parse(valPair[1]);
                    break;
                case "$PDMODE":
                    pointDisplayMode = int.Parse(valPair[1]);
                    break;
                case "$PDSIZE":
                    pointDisplaySize = int.Parse(valPair[1]);
                    break;
                case "$INSBASE":
                    insertionBase = int.Parse(valPair[1]);
                    break;
                case "$LUPREC":
                    unitFormat = short.Parse(valPair[1]);
                    break;
                case "$LTSCALE":
                    linetypeScale = short.Parse(valPair[1]);
                    break;
            }
        }
    }

    /// <summary>
    /// Gets the file insertion base.
    /// </summary>
    /// <returns>The file insertion base.</returns>
    public int FirstInteger()
    {
        return insertionBase;
    }

    /// <summary>
    /// Gets the size of the point display.
    /// </summary>
    /// <returns>The size of the point display.</returns>
    public int SecondInteger()
    {
        return pointDisplaySize;
    }

    /// <summary>
    /// Gets the code page.
    /// </summary>
    /// <returns>The code page.</returns>
    public int ThirdInteger()
    {
        return codePage;
    }

    /// <summary>
    /// Gets the display mode for point object.
    /// </summary>
    /// <returns>The display mode for point object.</returns>
    public int FourthInteger()
    {
        return pointDisplayMode;
    }

    /// <summary>
    /// Gets the unit format.
    /// </summary>
    /// <returns>The unit format.</returns>
    public short FirstShort()
    {
        return unitFormat;
    }

    /// <summary>
    /// Gets the global linetype scaling factor.
    /// </summary>
    /// <returns>The linetype scale.</returns>
    public short SecondShort()
    {
        return linetypeScale;
    }

    #endregion
}
