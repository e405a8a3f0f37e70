/// <summary>
/// Reads one formatting record from a JSON stream. Each optional field has a sentinel meaning "not
/// read": null, int.MinValue or NaN. ReadFrom reads property names in a loop and passes each one to
/// its parser. It stops at an unknown name, or at a name whose field is already set, calling
/// ResetToValueStart so the caller continues from that property. IsEmpty reports whether any field
/// was read, and GetKind turns the stored kind name into a BorderKind3 on demand.
/// </summary>
internal sealed class RecordReaderResult
{
    private FieldCodeNode fill;
    private System.Collections.Generic.List<ListItem3> items;
    private SectionReader frame;
    private ShadowSettings shadow;
    private string kindName;
    /// <summary>
    /// int.MinValue and NaN act as the "not read" markers that IsAlreadySet and IsEmpty test
    /// against.
    /// </summary>
    private int indent = int.MinValue;
    private double spacing = double.NaN;
    private int level = int.MinValue;
    public RecordReaderResult()
    {
    }
    internal static RecordReaderResult ReadFrom(JsonReader d)
    {
        RecordReaderResult e = new RecordReaderResult();
        string x = d.ReadString();
        // A null name ends the loop and returns whatever has been read so far.
        while (x != null)
        {
            if (x == StringTable.cgza(1247103946))
            {
                e.SetFill(FieldCodeNode.Parse(d));
            }
            else if (x == StringTable.cgza(1247168717))
            {
                e.kindName = d.ReadStringProperty();
            }
            else if (x == StringTable.cgza(1247168690))
            {
                e.SetItems(new System.Collections.Generic.List<ListItem3>());
                // Items are read until one reports bvmv() as true; that final item is discarded
                // and never added.
                while (true)
                {
                    ListItem3 y = ListItem3.bvmv(d);
                    if (y.bvmv())
                    {
                        break;
                    }
                    e.GetItems().Add(y);
                }
            }
            else if (x == StringTable.cgza(1247168678))
            {
                e.SetFrame(SectionReader.Read(d));
            }
            else if (x == StringTable.cgza(1247168655))
            {
                e.indent = d.ReadInt();
            }
            else if (x == StringTable.cgza(1247168638))
            {
                e.spacing = d.ReadDouble();
            }
            else if (x == StringTable.cgza(1247168620))
            {
                e.SetShadow(ShadowSettings.Parse(d));
            }
            else if (x == StringTable.cgza(1247038745))
            {
                e.level = d.ReadInt();
            }
            else
            {
                // An unrecognised name ends this record and leaves its value for the caller.
                d.ResetToValueStart();
                return e;
            }
            x = d.ReadString();
            // A repeated name means the next record has begun. For example, names fill, indent,
            // fill make the second fill stop reading, so this record keeps only the first fill and
            // the indent.
            if (e.IsAlreadySet(x))
            {
                d.ResetToValueStart();
                return e;
            }
        }
        return e;
    }

    /// <summary>
    /// Unknown names return false here, so they are rejected by the else branch of ReadFrom on the
    /// next pass instead.
    /// </summary>
    private bool IsAlreadySet(string d)
    {
        if (d == StringTable.cgza(1247103946))
        {
            return this.GetFill() != null;
        }
        if (d == StringTable.cgza(1247168717))
        {
            return this.kindName != null;
        }
        if (d == StringTable.cgza(1247168690))
        {
            return this.GetItems() != null;
        }
        if (d == StringTable.cgza(1247168678))
        {
            return this.GetFrame() != null;
        }
        if (d == StringTable.cgza(1247168655))
        {
            return this.indent != int.MinValue;
        }
        if (d == StringTable.cgza(1247168638))
        {
            return !double.IsNaN(this.spacing);
        }
        if (d == StringTable.cgza(1247168620))
        {
            return this.GetShadow() != null;
        }
        if (d == StringTable.cgza(1247038745))
        {
            return this.level != int.MinValue;
        }
        return false;
    }

    /// <summary>
    /// A name that matches nothing, including null, gives BorderKind3.Default.
    /// </summary>
    private static BorderKind3 ParseBorderKind(string d)
    {
        if (d == StringTable.cgza(1247168599))
        {
            return BorderKind3.BestFit;
        }
        if (d == StringTable.cgza(1247168567))
        {
            return BorderKind3.Top;
        }
        if (d == StringTable.cgza(1247168537))
        {
            return BorderKind3.Middle;
        }
        if (d == StringTable.cgza(1247170559))
        {
            return BorderKind3.Center;
        }
        if (d == StringTable.cgza(1247168520))
        {
            return BorderKind3.Right;
        }
        if (d == StringTable.cgza(1247170538))
        {
            return BorderKind3.Outside;
        }
        if (d == StringTable.cgza(1247170523))
        {
            return BorderKind3.InsideEnd;
        }
        if (d == StringTable.cgza(1247170507))
        {
            return BorderKind3.OutsideEnd;
        }
        if (d == StringTable.cgza(1247168556))
        {
            return BorderKind3.Page;
        }
        if (d == StringTable.cgza(1247170482))
        {
            return BorderKind3.InsideBase;
        }
        return BorderKind3.Default;
    }

    /// <summary>
    /// True only while every field still holds its sentinel, meaning ReadFrom consumed no known
    /// property.
    /// </summary>
    internal bool IsEmpty()
    {
        return this.GetFill() == null && this.kindName == null && this.GetItems() == null && this.GetFrame() == null && this.indent == int.MinValue && double.IsNaN(this.spacing) && this.GetShadow() == null && this.level == int.MinValue;
    }
    internal FieldCodeNode GetFill()
    {
        return this.fill;
    }
    private void SetFill(FieldCodeNode d)
    {
        this.fill = d;
    }
    internal BorderKind3 GetKind()
    {
        // The kind name is parsed again on every call; if it was never read, the result is
        // Default.
        return RecordReaderResult.ParseBorderKind(this.kindName);
    }
    internal System.Collections.Generic.List<ListItem3> GetItems()
    {
        return this.items;
    }
    internal void SetItems(System.Collections.Generic.List<ListItem3> d)
    {
        this.items = d;
    }
    internal SectionReader GetFrame()
    {
        return this.frame;
    }
    internal void SetFrame(SectionReader d)
    {
        this.frame = d;
    }
    internal int GetIndent()
    {
        return this.indent;
    }
    internal double GetSpacing()
    {
        return this.spacing;
    }
    internal ShadowSettings GetShadow()
    {
        return this.shadow;
    }
    internal void SetShadow(ShadowSettings d)
    {
        this.shadow = d;
    }
    internal int GetLevel()
    {
        return this.level;
    }
}
