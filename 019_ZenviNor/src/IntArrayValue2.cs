/*
 * A named value holding up to two integers parsed from text and written back as the name, the
 * comma-separated values and a ';'.
 */
using System.Text;

/// <internal/>
internal sealed class IntArrayValue2 : NumericFormatBase
{
    private int[] values;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800957);
    }
    internal int[] GetValues()
    {
        return this.values;
    }
    internal void SetValues(int[] values)
    {
        this.values = values;
    }

    public override int IndexOf(string arg)
    {

        // The first two characters are skipped, and text of length 2 or less leaves values
        // unchanged.
        if (arg.Length > 2)
        {
            StringTokenizer st = new StringTokenizer(arg.Substring(2), ResourceStrings2.GetString(-922801540));
            // At most two tokens are kept: the array is sized to the smaller of 2 and the token
            // count, and the loop stops after the second value.
            int tribute = (st.CountRemainingTokens() > 2 ? 2 : st.CountRemainingTokens());
            values = new int[tribute];
            int i = 0;
            while (st.HasMoreTokens())
            {
                // A token that is not an integer makes int.Parse throw.
                values[i++] = int.Parse(st.NextToken(), DefaultFormat);
                if (i > 1) break;
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState writer)
    {

    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(ResourceStrings2.GetString(-922800957));
        // Null or empty values give just the name and the terminator.
        if (values != null && values.Length > 0)
        {
            foreach (int i in values)
            {
                sb.Append(FormatSingle(i, null));
                sb.Append(',');
            }
            // Remove Last comma
            sb.Remove(sb.Length - 1, 1);
        }
        sb.Append(';'); //terminator
        return sb.ToString();
    }
}
