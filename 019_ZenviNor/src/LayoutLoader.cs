/*
 * Loads layout data from an option tree when it is constructed. One int list fills the index array
 * and counts the entries for which IsNegative holds, and another child supplies the entries array.
 * Each group item then links by kind and id to another options child, whose contents fill the
 * counts, the first group or the alerts. Node names come from ResourceStrings2, so matching is by
 * exact string. The getters expose the results, and HasEnoughItems checks whether a caller's
 * arrays are long enough for one of these collections.
 */
using System.Collections.Generic;

internal sealed partial class LayoutLoader : NodeGroup2
{
    private Vector33[] _entries;
    private int[] _indices;
    private int[] _counts;
    private IndexedLookup<Vector33> _firstGroup;
    private IndexedLookup<Vector33> _secondGroup;
    private IndexedLookup<Vector33> _thirdGroup;
    private string[] _names;
    private IndexedLookup<Vector24>[] _tables;
    private IndexedLookup<ColorRgba> _alerts;
    /// <summary>
    /// Number of indices for which FbxNodeExtensions.IsNegative held while reading; HasEnoughItems
    /// uses it as the required length for one key.
    /// </summary>
    private int _counter;
    private Dictionary<int, int> _lookup;

    public LayoutLoader(ResourceContext context, string name)
        : base(context, name)
    {
        TreeNode7 indexNode = GetOptions().FindChild(ResourceStrings2.GetString(-923364518));
        if (indexNode != null)
        {
            IDataCursor<int> cursor = FbxNodeExtensions.ReadInts(indexNode);
            try
            {
                // The array is sized from the cursor's column count, then filled with one
                // ReadCurrent per column.
                SetIndices(new int[cursor.ColumnCount()]);
                for (int i = 0; i < cursor.ColumnCount(); i++)
                {
                    int index = cursor.ReadCurrent();
                    GetIndices()[i] = index;
                    if (FbxNodeExtensions.IsNegative(index))
                        SetCounter(GetCounter() + 1);
                }
            }
            finally
            {
                // The cursor is disposed even when reading throws.
                if (cursor != null)
                    cursor.Dispose();
            }
        }

        TreeNode7 entriesNode = GetOptions().FindChild(ResourceStrings2.GetString(-923364559));
        if (entriesNode != null)
            SetEntries(FbxNodeExtensions.ReadJnus(entriesNode));

        // Names and tables have eight fixed slots; the lookup starts empty, so HasSingleLookup and
        // HasMultipleLookups are false until entries are added.
        SetNames(new string[8]);
        SetTables(new IndexedLookup<Vector24>[8]);
        SetLookup(new Dictionary<int, int>());

        foreach (TreeNode7 group in GetOptions().FindChildren(ResourceStrings2.GetString(-923364606)))
        {
            foreach (TreeNode7 item in group.FindChildren(ResourceStrings2.GetString(-923364586)))
            {
                string kind = item.FindChild(ResourceStrings2.GetString(-923390619)).content.GetText(0);
                TreeNode7 idNode = item.FindChild(ResourceStrings2.GetString(-923364125));
                // The id comes from the first id child, or else from the alternate one; with
                // neither it stays -1, and only a node whose first int is -1 can match.
                int id = -1;
                if (idNode != null)
                {
                    id = idNode.content.GetInt(0);
                }
                else
                {
                    TreeNode7 altNode = item.FindChild(ResourceStrings2.GetString(-923358673));
                    if (altNode != null)
                        id = altNode.content.GetInt(0);
                }

                // Scans every options child named by kind and uses the first whose first int
                // equals id; the break ignores any later matches.
                foreach (TreeNode7 child in GetOptions().FindChildren(kind))
                {
                    if (child.content.GetInt(0) == id)
                    {
                        string first = child.FindChild(ResourceStrings2.GetString(-923364110)).content.GetText(0);
                        string second = child.FindChild(ResourceStrings2.GetString(-923364139)).content.GetText(0);
                        // Kind picks which reader runs; a kind matching none of the three strings
                        // is found but leaves nothing set.
                        if (kind == ResourceStrings2.GetString(-923364170))
                            SetCounts(ReadCounts(child, first, second));
                        else if (kind == ResourceStrings2.GetString(-923364213))
                            SetFirstGroup(ReadFirstGroup(child, first, second));
                        else if (kind == ResourceStrings2.GetString(-923364254))
                            SetAlerts(ReadAlerts(child, first, second));
                        break;
                    }
                }
            }
        }
    }

    public Vector33[] GetEntries()
    {
        return _entries;
    }

    private void SetEntries(Vector33[] value)
    {
        _entries = value;
    }

    public int[] GetIndices()
    {
        return _indices;
    }

    private void SetIndices(int[] value)
    {
        _indices = value;
    }

    public int[] GetCounts()
    {
        return _counts;
    }

    private void SetCounts(int[] value)
    {
        _counts = value;
    }

    public IndexedLookup<Vector33> GetFirstGroup()
    {
        return _firstGroup;
    }

    private void SetFirstGroup(IndexedLookup<Vector33> value)
    {
        _firstGroup = value;
    }

    public IndexedLookup<Vector33> GetSecondGroup()
    {
        return _secondGroup;
    }

    private void SetSecondGroup(IndexedLookup<Vector33> value)
    {
        _secondGroup = value;
    }

    public IndexedLookup<Vector33> GetThirdGroup()
    {
        return _thirdGroup;
    }

    private void SetThirdGroup(IndexedLookup<Vector33> value)
    {
        _thirdGroup = value;
    }

    public string[] GetNames()
    {
        return _names;
    }

    private void SetNames(string[] value)
    {
        _names = value;
    }

    public IndexedLookup<Vector24>[] GetTables()
    {
        return _tables;
    }

    private void SetTables(IndexedLookup<Vector24>[] value)
    {
        _tables = value;
    }

    public IndexedLookup<ColorRgba> GetAlerts()
    {
        return _alerts;
    }

    private void SetAlerts(IndexedLookup<ColorRgba> value)
    {
        _alerts = value;
    }

    public int GetCounter()
    {
        return _counter;
    }

    private void SetCounter(int value)
    {
        _counter = value;
    }

    public Dictionary<int, int> GetLookup()
    {
        return _lookup;
    }

    private void SetLookup(Dictionary<int, int> value)
    {
        _lookup = value;
    }

    public bool HasMultipleLookups()
    {
        return GetLookup().Count > 1;
    }

    public bool HasSingleLookup()
    {
        return GetLookup().Count == 1;
    }

    public bool HasEnoughItems<T>(T[] items, int[] values, string xKey, string yKey)
    {
        // Without entries nothing counts as long enough, whatever the keys.
        if (GetEntries() == null)
            return false;

        // xKey chooses the required length and yKey chooses whether items or values is measured;
        // an unknown yKey gives false. Example: with GetCounter() at 3, a 2-element items array
        // fails the counter check.
        if (xKey == ResourceStrings2.GetString(-923365055) || xKey == ResourceStrings2.GetString(-923365039))
        {
            if (yKey == ResourceStrings2.GetString(-923365090))
                return items.Length >= GetEntries().Length;
            if (yKey == ResourceStrings2.GetString(-923364639))
                return values.Length >= GetEntries().Length;
            return false;
        }

        if (xKey == ResourceStrings2.GetString(-923365086))
        {
            if (yKey == ResourceStrings2.GetString(-923365090))
                return items.Length >= GetCounter();
            if (yKey == ResourceStrings2.GetString(-923364639))
                return values.Length >= GetCounter();
            return false;
        }

        // This branch reads GetIndices().Length, so it needs the index node to have been present
        // at construction.
        if (xKey == ResourceStrings2.GetString(-923365070))
        {
            if (yKey == ResourceStrings2.GetString(-923365090))
                return items.Length >= GetIndices().Length;
            if (yKey == ResourceStrings2.GetString(-923364639))
                return values.Length >= GetIndices().Length;
            return false;
        }

        // This key needs only a non-empty items array and ignores yKey and values.
        if (xKey == ResourceStrings2.GetString(-923365108))
            return items.Length != 0;

        return false;
    }
}
