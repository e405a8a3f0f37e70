/// <summary>
/// Builds a drawable collection from a PathSource: its items are grouped into segments, each made
/// of a BinaryHeaderRecord2 followed by the TriangleRecords that come after it, and each segment
/// becomes a TableRecordSet scaled by the given size. Visibility comes from the last BooleanValue2
/// found among the items, and the remaining flags and the weight are copied from the source's own
/// properties. Everything is set once in the constructor through Load, and the setters can change
/// it later.
/// </summary>
internal sealed class GeometryCollection
{
    private bool visible;

    private System.Collections.Generic.List<TableRecordSet> segments;

    private ZenviNor.Color color;

    private int weight;

    private bool closed;

    private bool filled;

    private bool hidden;

    public GeometryCollection(PathSource source, ZenviNor.Size size)
    {
        Load(source, size);
    }

    public bool Visible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public System.Collections.Generic.List<TableRecordSet> Segments()
    {
        return segments;
    }

    private void SetSegments(System.Collections.Generic.List<TableRecordSet> value)
    {
        segments = value;
    }

    public ZenviNor.Color Color()
    {
        return color;
    }

    public void SetColor(ZenviNor.Color value)
    {
        color = value;
    }

    public int Weight()
    {
        return weight;
    }

    public void SetWeight(int value)
    {
        weight = value;
    }

    public bool Closed()
    {
        return closed;
    }

    public void SetClosed(bool value)
    {
        closed = value;
    }

    public bool Filled()
    {
        return filled;
    }

    public void SetFilled(bool value)
    {
        filled = value;
    }

    public bool Hidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    private void Load(PathSource source, ZenviNor.Size size)
    {
        System.Collections.Generic.List<TableRecordSet> list = new System.Collections.Generic.List<TableRecordSet>();
        BooleanValue2 visibility = null;
        BinaryHeaderRecord2 header = null;
        System.Collections.Generic.List<TriangleRecord> triangles = new System.Collections.Generic.List<TriangleRecord>();
        // Item types other than headers, triangles and boolean values are ignored.
        foreach (SerializableBlock current in source.GetItems())
        {
            if (current is BinaryHeaderRecord2)
            {
                // A header closes the current run only when triangles have been collected; two
                // headers in a row with no triangles between them leave only the later one.
                if (triangles.Count > 0)
                {
                    // Triangles that appear before any header form a segment with a null header.
                    list.Add(new TableRecordSet(header, triangles, size));
                    header = null;
                    triangles.Clear();
                }
                header = (BinaryHeaderRecord2)current;
            }
            else if (current is TriangleRecord)
            {
                triangles.Add((TriangleRecord)current);
            }
            else if (current is BooleanValue2)
            {
                // A later BooleanValue2 overrides an earlier one, so only the last one decides
                // visibility.
                visibility = (BooleanValue2)current;
            }
        }
        // Emits the final run, which no following header closes.
        if (triangles.Count > 0)
        {
            list.Add(new TableRecordSet(header, triangles, size));
            header = null;
            triangles.Clear();
        }
        if (visibility != null)
        {
            SetVisible(visibility.GetValue());
        }
        else
        {
            // With no BooleanValue2 among the items, the collection starts out not visible.
            SetVisible(false);
        }
        SetSegments(list);
        // Source properties map across by these pairings: Length to weight, Enabled to filled,
        // Visible to closed and Locked to hidden.
        SetWeight(source.GetLength());
        SetFilled(source.GetEnabled());
        SetClosed(source.GetVisible());
        SetHidden(source.GetLocked());
    }
}
