/*
 * Keeps an ordered collection of BatchEntry items and writes it out as one string. ToXml emits a
 * fixed header, then one element per entry in collection order, then a closing fragment, with all
 * literal pieces taken from StringTable.
 */
using System.Collections.ObjectModel;
using System.Xml;

using System.Text;

internal sealed class ItemDetails : Collection<BatchEntry>
{
    public ItemDetails()
    {
    }

    public string ToXml()
    {
        StringBuilder result = new StringBuilder(StringTable.GetString(1523053668));
        result.Append(StringTable.GetString(1523053643));
        foreach (BatchEntry pair in this)
        {
            result.Append(StringTable.GetString(1523053748));
            // The first key, second key and label are written only when non-null; an absent one
            // leaves no trace in the output, so readers must treat them as optional.
            if (pair.GetFirstKey() != null)
            {
                result.Append(StringTable.GetString(1523053743) + pair.GetFirstKey() + StringTable.GetString(1523053697));
            }

            // Numeric values go through XmlConvert.ToString, whose formatting does not depend on
            // the current culture.
            result.Append(StringTable.GetString(1523054458) + XmlConvert.ToString(pair.GetWeight()) + StringTable.GetString(1523054424));
            if (pair.GetSecondKey() != null)
            {
                result.Append(StringTable.GetString(1523054393) + pair.GetSecondKey() + StringTable.GetString(1523054380));
            }

            result.Append(StringTable.GetString(1523054354) + XmlConvert.ToString(pair.GetFirstValue()) + StringTable.GetString(1523054344));
            result.Append(StringTable.GetString(1523054561) + XmlConvert.ToString(pair.GetSecondValue()) + StringTable.GetString(1523054544));
            result.Append(StringTable.GetString(1523054530) + XmlConvert.ToString(pair.GetThirdValue()) + StringTable.GetString(1523054523));
            if (pair.GetLabel() != null)
            {
                result.Append(StringTable.GetString(1523054483) + pair.GetLabel() + StringTable.GetString(1523054466));
            }

            result.Append(StringTable.GetString(1523054204));
            result.Append(StringTable.GetString(1523054167));
        }

        result.Append(StringTable.GetString(1523054153));
        return result.ToString();
    }
}
