/*
 * Collects the characters of a numeric literal, starting from an optional prefix, until end of
 * input or a byte that one of the reader's three Id checks accepts; that byte is not appended. The
 * text is parsed as an invariant-culture float, and on success a DoubleValue is pushed before the
 * next source is attached. The stopping case decides which source that is, and any failed parse
 * attaches FlaggedPathItem with true instead.
 */
using System.Globalization;
using System.Text;

internal sealed class NumberLiteralReader : TokenReaderBase2
{
    private readonly string prefix;

    internal NumberLiteralReader(DocumentReader3 a, string b = null)
        : base(a)
    {
        prefix = b;
    }

    internal override bool IsTerminal()
    {
        return false;
    }

    public override void ReadNumber()
    {
        // A null prefix starts an empty builder. For example, prefix "1" followed by ".5" gives
        // "1.5".
        StringBuilder a = new StringBuilder(prefix);
        while (true)
        {
            int b = cgbt().ReadNextByte();
            if (b == -1)
            {
                double c;
                if (double.TryParse(a.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out c))
                {
                    cgbt().PushItem(new DoubleValue(c));
                    cgbt().AttachSource(new FlaggedPathItem(cgbt(), false));
                    return;
                }
                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }
            else if (cgbt().IsPendingId(b) || cgbt().IsAllowedId(b))
            {
                double g;
                if (double.TryParse(a.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out g))
                {
                    cgbt().PushItem(new DoubleValue(g));
                    cgbt().AttachSource(new FormulaTokenizer(cgbt(), -1));
                    return;
                }
                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }
            else if (cgbt().IsExcludedId(b))
            {
                double i;
                if (double.TryParse(a.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out i))
                {
                    cgbt().PushItem(new DoubleValue(i));
                    DocumentReader3 k = cgbt();
                    DocumentReader3 m = cgbt();
                    // Casting through ushort keeps the low 16 bits as the character handed to
                    // NamedReferenceLoader.
                    ushort n = (ushort)b;
                    char j = (char)n;
                    k.AttachSource(new NamedReferenceLoader(m, j.ToString()));
                    return;
                }
                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }
            a.Append((char)b);
        }
    }
}
