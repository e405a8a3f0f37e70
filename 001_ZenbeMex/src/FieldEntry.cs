/// <summary>
/// Holds one named entry with a name string and a jcy value, built by copying another entry, from a
/// string passed through TokenReader2.dkel, or by Parse. Parse reads keyed parts from a
/// TokenReader2 until it meets the end of input, an unknown key, or a key whose part is already
/// set. ToString writes both parts between fixed markers.
/// </summary>
internal sealed class FieldEntry
{
    internal string GetName()
    {
        return this.name;
    }

    private void SetName(string d)
    {
        this.name = d;
    }

    internal jcy GetValue()
    {
        return this.value;
    }

    private void SetValue(jcy d)
    {
        this.value = d;
    }

    internal FieldEntry(FieldEntry d)
    {
        this.SetName(d.GetName());
        this.SetValue(new jcy(d.GetValue()));
    }

    private FieldEntry()
    {
    }

    internal FieldEntry(string d)
    {
        this.SetName(TokenReader2.dkel(d));
    }

    internal static FieldEntry Parse(TokenReader2 d)
    {
        FieldEntry fieldEntry = new FieldEntry();
        string text = d.dkem();
        while (text != null)
        {
            if (text == StringTable.cgza(1247207609))
            {
                fieldEntry.SetName(d.dken());
            }
            else if (text == StringTable.cgza(1247168749))
            {
                fieldEntry.SetValue(jcy.cesx(d));
            }
            else
            {
                d.dkel();
                return fieldEntry;
            }
            text = d.dkem();
            // A repeated key ends this entry: if the next key names a part that is already filled,
            // the reader's dkel is called and the entry is returned, e.g. keys name, value, name
            // stop at the second name.
            if (fieldEntry.HasValueFor(text))
            {
                d.dkel();
                return fieldEntry;
            }
        }
        return fieldEntry;
    }

    public override string ToString()
    {
        bnb stringBuilder = new bnb();
        stringBuilder.akfq(StringTable.cgza(1247173706));
        stringBuilder.akfq(StringTable.cgza(1247207609), this.GetName());
        stringBuilder.akfq(StringTable.cgza(1247168749), this.GetValue());
        stringBuilder.akfq(StringTable.cgza(1247173665));
        return stringBuilder.ToString();
    }

    private bool HasValueFor(string d)
    {
        if (!(d == StringTable.cgza(1247207609)))
        {
            return d == StringTable.cgza(1247168749) && this.GetValue() != null;
        }
        // For the name key this checks the name and for the value key the value; any other key
        // gives false, so Parse reaches its else branch and returns there.
        return this.GetName() != null;
    }

    internal bool IsEmpty()
    {
        return this.GetName() == null && this.GetValue() == null;
    }

    private string name;

    private jcy value;
}
