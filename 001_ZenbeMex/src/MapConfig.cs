/// <summary>
/// Reports whether the grid holds anything non-zero. It returns true when the default value is
/// non-zero or when any non-null entry of extras, scanned from the last row down, is non-zero.
/// </summary>
internal class MapConfig : CellGrid2
{
    public MapConfig(int rowCount, int columnCount, byte initialValue) : base(rowCount, columnCount, initialValue)
    {
    }

    public virtual bool HasNonZeroEntry()
    {
        if ((int)defaultValue != 0)
        {
            return true;
        }
        if (extras != null)
        {
            for (int i = rows - 1; i >= 0; i--)
            {
                if (extras[i] != null && (int)extras[i] != 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
