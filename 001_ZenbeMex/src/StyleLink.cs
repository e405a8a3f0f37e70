/// <summary>
/// Reads a label and a HeaderParser target from a JsonReader and summarises the target. ReadFrom
/// reads keys until one is null. It stores each recognised key, and a repeated key overwrites the
/// earlier value. At the first unrecognised key it calls reader.Rewind and stops. Without a target,
/// GetOutlineLevel returns DecodedValue.NoSpecify and GetSummary returns an empty string.
/// </summary>
internal sealed class StyleLink
{
    private HeaderParser target;
    private string label;

    internal static StyleLink ReadFrom(JsonReader reader)
    {
        StyleLink obj = new StyleLink();

        for (string key = reader.ReadString(); key != null; key = reader.ReadString())
        {
            if (key == StringTable2.Lookup(-2076907344))
            {
                obj.SetLabel(reader.ReadStringField());
            }
            else if (key == StringTable2.Lookup(-2076749395))
            {
                obj.SetTarget(HeaderParser.Read(reader));
            }
            else
            {
                reader.Rewind();
                break;
            }
        }
        return obj;
    }

    internal DecodedValue GetOutlineLevel()
    {
        if (GetTarget() == null)
        {
            return DecodedValue.NoSpecify;
        }
        return GetTarget().GetKind();
    }

    internal string GetSummary()
    {
        if (GetTarget() == null)
        {
            return string.Empty;
        }
        return GetTarget().FirstValue();
    }

    internal HeaderParser GetTarget() { return target; }
    private void SetTarget(HeaderParser value) { target = value; }

    internal string GetLabel() { return label; }
    private void SetLabel(string value) { label = value; }
}
