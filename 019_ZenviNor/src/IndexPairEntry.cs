/*
 * Holds a pair of indices parsed from a text line, uses them to pick a layer index when visited,
 * and writes them back after a name prefix, ending with a semicolon.
 */
using System;
using System.Text;

internal sealed class IndexPairEntry : NumericFormatBase
{
    /// <summary>
    /// A value of -1 marks an index as unset for parsing, Accept and ToString.
    /// </summary>
    private int firstIndex = -1;
    private int secondIndex = -1;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923319561);
    }

    public IndexPairEntry()
    {
    }

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        secondIndex = value;
    }

    public override int IndexOf(string line)
    {
        if (line.Length > 2)
        {
            // After the first two characters are skipped, the first token is required and the
            // second is optional; a parse also sets IsEnabled, which ToString needs before it
            // writes any index.
            var splitter = new StringTokenizer(line.Substring(2), ResourceStrings2.GetString(-923333588));
            firstIndex = Int32.Parse(splitter.NextToken());
            if (splitter.HasMoreTokens())
            {
                secondIndex = Int32.Parse(splitter.NextToken());
            }
            this.IsEnabled = true;
        }

        return 0;
    }

    public override void Accept(IDocumentState attribute)
    {
        // An unset or zero first index, or an unset second index, selects layer 252; otherwise the
        // second index is used, so 3 and 7 select layer 7.
        if (firstIndex == 0 || firstIndex == -1)
        {
            attribute.GetBody().SetLayerIndex(252);
            return;
        }

        if (secondIndex == -1)
        {
            attribute.GetBody().SetLayerIndex(252);
        }
        else
        {
            attribute.GetBody().SetLayerIndex(secondIndex);
        }
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923319561));
        if (this.IsEnabled)
        {
            // Unset indices are left out, so a first index of 3 with the second unset yields the
            // prefix, then 3, then a semicolon.
            if (firstIndex != -1)
            {
                builder.Append(firstIndex);
            }

            if (secondIndex != -1)
            {
                builder.Append(',');
                builder.Append(secondIndex);
            }
        }

        builder.Append(';');
        return builder.ToString();
    }
}
