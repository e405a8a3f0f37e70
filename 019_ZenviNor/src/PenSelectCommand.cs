using System;
using System.Text;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

/**
 * Command, which selects the pen used for drawing.
 */
internal sealed class PenSelectCommand : NumericFormatBase
{
    /** Construct a default PenSelectCommand object. */
    public PenSelectCommand()
    {
    }

    /** Get name of the command. */
    public override string GetName()
    {
        // The name comes from the shared resource table, as do the other command strings.
        return ResourceStrings2.GetString(-922802904);
    }

    /** Number of the selected pen. */
    private int m_color = -1;
    public int GetPenIndex()
    {
        return m_color;
    }
    public void SetPenIndex(int color)
    {
        this.m_color = color;
    }

    /** {@inheritDoc} */
    public override int IndexOf(string sequence)
    {
        // The first two characters and the last one are dropped and the rest is parsed as the pen
        // number; a sequence shorter than three characters throws, and so does non-numeric text.
        m_color = int.Parse(sequence.Substring(2, sequence.Length - 1 - 2));
        return 0;
    }

    /** {@inheritDoc} */
    public override void Accept(IDocumentState prop)
    {
        // The pen number is stored as an enum value on the current frame without a range check.
        prop.GetCurrentFrame().PenSwathControl = (CadEnumValue)m_color;
    }

    /** {@inheritDoc} */
    public override string ToString()
    {
        string result = NumericFormatBase.TextSeparator;
        // A placeholder in the resource template is replaced with the pen number, after the shared
        // separator.
        result += ResourceStrings2.GetString(-922802882).Replace(ResourceStrings2.GetString(-923331296), m_color.ToString());
        return result;
    }
}
