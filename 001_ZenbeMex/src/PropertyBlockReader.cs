/// <summary>
/// Reads up to five known properties from a JsonReader into a holder whose setters are private, so
/// ReadFrom is the only way to fill an instance. Properties that are absent leave their fields
/// null.
/// </summary>
internal sealed class PropertyBlockReader
{
    private string name;

    private string description;

    private string comment;

    private ParagraphOptions options;

    private HeaderField extension;

    internal static PropertyBlockReader ReadFrom(JsonReader d)
    {
        PropertyBlockReader reader = new();
        // Reading stops when ReadString returns null or at the first unrecognized name; a repeated
        // name overwrites the earlier value.
        for (string text = d.ReadString(); text != null; text = d.ReadString())
        {
            if (!(text == StringTable.cgza(1247172769)))
            {
                if (!(text == StringTable.cgza(1247103946)))
                {
                    if (!(text == StringTable.cgza(1247165389)))
                    {
                        if (!(text == StringTable.cgza(1247167555)))
                        {
                            if (!(text == StringTable.cgza(1247167538)))
                            {
                                // Hands the unrecognized entry back through ResetToValueStart and
                                // returns early, so properties after it are not read into this
                                // instance.
                                d.ResetToValueStart();
                                return reader;
                            }

                            // HeaderField.Parse and ParagraphOptions.bqkp read from the same
                            // reader, which has to be left at the next property name for the loop
                            // to continue.
                            reader.SetExtension(HeaderField.Parse(d));
                        }
                        else
                        {
                            reader.SetOptions(ParagraphOptions.bqkp(d));
                        }
                    }
                    else
                    {
                        reader.SetComment(d.ReadStringProperty());
                    }
                }
                else
                {
                    reader.SetDescription(d.ReadStringProperty());
                }
            }
            else
            {
                reader.SetName(d.ReadStringProperty());
            }
        }

        return reader;
    }

    internal string GetName()
    {
        return name;
    }

    private void SetName(string d)
    {
        name = d;
    }

    internal string GetDescription()
    {
        return description;
    }

    private void SetDescription(string d)
    {
        description = d;
    }

    internal string GetComment()
    {
        return comment;
    }

    private void SetComment(string d)
    {
        comment = d;
    }

    internal ParagraphOptions GetOptions()
    {
        return options;
    }

    private void SetOptions(ParagraphOptions d)
    {
        options = d;
    }

    internal HeaderField GetExtension()
    {
        return extension;
    }

    private void SetExtension(HeaderField d)
    {
        extension = d;
    }
}
