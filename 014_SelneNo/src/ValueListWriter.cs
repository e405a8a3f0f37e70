/*
 * Writes a text section in one of two forms. When the collection has loaders, it writes a list of
 * quoted base64 values followed by a prefixed name line; when it has none, it writes the name
 * followed by a single quote and a newline. WriteSection checks its arguments, picks the form from
 * the loader count, and delegates the list to WriteValues, which quotes each item and separates
 * items with commas.
 */
using System;
using System.IO;
using System.Text;

internal static class ValueListWriter
{
    /// <summary>
    /// Writes stream writer
    /// </summary>
    /// <param name="streamWriter"></param>
    /// <param name="markerCollection"></param>
    /// <param name="string"></param>
    public static void WriteSection(StreamWriter streamWriter, ImageLoader4 markerCollection, NamedGroup @string)
    {
        if (markerCollection == null)
        {
            throw new ArgumentNullException("markerCollection");
        }

        if (@string == null)
        {
            throw new ArgumentNullException("_marker");
        }

        var writer = streamWriter;
        // GetLoaders is called twice here, so both calls must return the same collection for the
        // count and the written values to agree.
        if (markerCollection.GetLoaders().Count > 0)
        {
            WriteValues(streamWriter, markerCollection.GetLoaders());
            writer.Write(GetLinePrefix());
            writer.Write(@string);
            writer.Write("\n");
            return;
        }

        writer.Write(@string);
        writer.Write("\'\n");
    }

    /// <summary>
    /// Writes stream writer
    /// </summary>
    /// <param name="streamWriter"></param>
    /// <param name="markerSegments"></param>
    private static void WriteValues(StreamWriter streamWriter, System.Collections.Generic.ICollection<Base64StreamWriter> markerSegments)
    {
            var writer = streamWriter;
                writer.Write("{ ");
                var i = 0;
                foreach (Base64StreamWriter extension in markerSegments)
                {
                    // last is true for every item except the final one, so commas go only between
                    // items. Three items produce { 'a','b','c'} followed by a space.
                    bool last = i < markerSegments.Count - 1;
                    
                    writer.Write('\'');
                    extension.WriteBase64(writer);
                    writer.Write('\'');
    
                    if (last)
                    {
                            writer.Write(',');
                    }
    
                    i++;
                }
                writer.Write("} ");
    }

    /// <summary>
    /// Returns string
    /// </summary>
    /// <returns></returns>
    private static string GetLinePrefix()
    {
        // Always returns the fixed text "Line: ". The StringBuilder adds nothing to it.
        return new StringBuilder("Line: ").ToString();
    }
}
