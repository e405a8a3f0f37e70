using System.IO;

/// <summary>
/// Pops a value and then a count. When the count is a positive NumericValue2 and the value is a
/// StringKey, it marks the value as text. It writes the value count times through a resource format
/// string, then a trailing resource string, and loads the result into the reader as a stream. Fewer
/// than two items or a non-positive count returns quietly, and any other operand types throw.
/// </summary>
internal sealed class TextRunWriter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 2)
        {
            return;
        }

        TypedValue param1 = reader.PopItem();
        TypedValue param2 = reader.PopItem();
        if (param2 is NumericValue2)
        {
            if (param1 is StringKey)
            {
                int count = ((NumericValue2)param2).GetValue();
                if (count <= 0)
                {
                    return;
                }
                param1.SetTypeInfo(BlockFlags.Text);
                MemoryStream str = new MemoryStream();
                StreamWriter wr = new StreamWriter(str);
                for (int i = 0; i < count; i++)
                {
                    // The resource string serves as the format and the value is its single
                    // argument.
                    wr.Write(ResourceStrings2.GetString(-923309554), param1);
                }
                wr.Write(ResourceStrings2.GetString(-923334665));
                wr.Flush();
                // The stream is rewound so the reader starts from the first written character.
                str.Seek(0, SeekOrigin.Begin);
                reader.LoadStream(str);
                return;
            }
        }

        throw new System.Exception(ResourceStrings2.GetString(-923437496));
    }
}
