/*
 * Loads two arrays from child nodes of this node's options: ints read one cell at a time into
 * widths, and Vector33 values into segments. Both are filled once in the constructor and exposed
 * through getters.
 */
using ZenviNor;
internal sealed class CharacterMetricsTable : NodeGroup2
{
    private int[] widths;

    private Vector33[] segments;

    private SegmentRange[] descriptors;

    public CharacterMetricsTable(ResourceContext context, string name) : base(context, name)
    {
        // The array is sized by ColumnCount and gets one ReadCurrent per slot; the cursor is
        // disposed after the loop.
        using (IDataCursor<int> cursor = FbxNodeExtensions.ReadInts(GetOptions().FindChild(ResourceStrings2.GetString(-923358650))))
        {
            SetWidths(new int[cursor.ColumnCount()]);
            for (int i = 0; i < cursor.ColumnCount(); i++)
            {
                GetWidths()[i] = cursor.ReadCurrent();
            }
        }
        SetSegments(FbxNodeExtensions.ReadJnus(GetOptions().FindChild(ResourceStrings2.GetString(-923395298))));
    }

    public int[] GetWidths()
    {
        return widths;
    }

    private void SetWidths(int[] value)
    {
        widths = value;
    }

    public Vector33[] GetSegments()
    {
        return segments;
    }

    private void SetSegments(Vector33[] value)
    {
        segments = value;
    }

    public SegmentRange[] GetDescriptors()
    {
        return descriptors;
    }
}
