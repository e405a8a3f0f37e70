/// <summary>
/// Keeps distinct integers in ascending order in a list, re-sorting after every new insert;
/// AddIfAbsent returns false for a duplicate. CountInRange counts stored values from start, which
/// must itself be stored, up to but not including start + length. It returns -1 if start is absent
/// or length is negative. For {2, 5, 9}, CountInRange(2, 5) stops at 9, the first value ≥ 7, giving
/// 2. If no value reaches the end, it counts to the list's end.
/// </summary>
internal sealed class SortedIntSet
{
    private readonly System.Collections.Generic.List<int> _list;

    public SortedIntSet()
    {
        _list = new System.Collections.Generic.List<int>();
    }

    public int Count()
    {
        return _list.Count;
    }

    public bool AddIfAbsent(int value)
    {
        if (!Contains(value))
        {
            _list.Add(value);
            _list.Sort();
            return true;
        }

        return false;
    }

    public int GetAt(int index)
    {
        return _list[index];
    }

    public int IndexOfValue(int value)
    {
        return _list.IndexOf(value);
    }

    public int CountInRange(int start, int length)
    {
        int startIndex = _list.IndexOf(start);
        if (startIndex == -1 || length < 0)
        {
            return -1;
        }

        int index = IndexOf(startIndex, start + length);

        return index != -1 ? index - startIndex : (_list.Count - startIndex);
    }

    private int IndexOf(int startIndex, int endValue)
    {
        for (int i = startIndex; i < Count(); i++)
        {
            if (_list[i] >= endValue)
            {
                return i;
            }
        }

        return -1;
    }

    private bool Contains(int value)
    {
        return _list.Contains(value);
    }
}
