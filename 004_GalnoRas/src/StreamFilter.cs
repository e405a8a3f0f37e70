/*
 * Base for PDF stream filters: subclasses encode data and name the filter, and
 * WriteDictionaryEntries writes the filter name into a stream dictionary.
 */
using System.IO;

internal abstract class StreamFilter
{
    internal abstract string GetFilterName();

    [MarkerAttribute2(true)]
    internal abstract Stream Encode(Stream inputData);

    [MarkerAttribute2(true)]
    internal void WriteDictionaryEntries(PdfWriter w)
    {
        w.Write("/Filter", this.GetFilterName());

        string encodeParams = this.GetDecodeParameters();
        // DecodeParms is left out when the subclass supplies no parameter text.
        if (TextUtilities.HasText(encodeParams))
        {
            w.WriteKey("/DecodeParms");
            w.Write(encodeParams);
        }
    }

    internal abstract string GetDecodeParameters();
}
