/*
 * Reads a GeneralName into one of two fields, chosen by the source's row count. A count of 0 fills
 * Paper, 1 fills OtherPaper, and any other count throws ArgumentException; the field that is not
 * chosen stays null. The public constructor puts the kind and the name into a CurveFactory and
 * reads it back through the private constructor.
 */
using System;

internal sealed class DualSourceReader : NodeBase2, Asn1Tagged
{
    #region Class Enum

    internal enum SourceKind : int
    {
        Paper,
        OtherPaper,
    }

    #endregion

    private readonly GeneralName Paper;
    private readonly GeneralName OtherPaper;

    #region Constructor

    private DualSourceReader(SourceStream convPaperType)
    {
        switch (convPaperType.GetRowCount())
        {
            case (int)SourceKind.Paper:
                this.Paper = GeneralName.ReadFromAsn1(convPaperType, true);
                break;
            case (int)SourceKind.OtherPaper:
                this.OtherPaper = GeneralName.ReadFromAsn1(convPaperType, true);
                break;
            default:
                throw new ArgumentException("convPaperType" + convPaperType.GetRowCount());
        }
    }

    public DualSourceReader(SourceKind macPapSwap, GeneralName d)
        : this(new CurveFactory((int)macPapSwap, d))
    {
    }
    #endregion
}
