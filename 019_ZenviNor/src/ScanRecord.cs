/// <summary>
/// Record of two indexes, a count and a header mark. The field summaries describe other meanings,
/// so go by how callers use each value.
/// </summary>
internal sealed class ScanRecord : NodeBase3
{
    /// <summary>
    ///                 Версия формата.
    /// </summary>
    private int firstIndex;

    /// <summary>
    ///                 Размер вершины.
    /// </summary>
    private int lastIndex;

    /// <summary>
    ///                 Количество полигонов.
    /// </summary>
    private int count;

    /// <summary>
    ///                 Оченок заголовка.
    /// </summary>
    private int headerMark;

    /// <returns>
    ///                     Версия формата.
    /// </returns>
    public int GetFirstIndex()
    {
        return firstIndex;
    }

    /// <summary>
    ///                     Sets the <see cref='firstIndex'/> field
    ///                     Версия формата.
    /// </summary>
    public void SetFirstIndex(int value)
    {
        this.firstIndex = value;
    }

    /// <returns>
    ///                     Размер вершины.
    /// </returns>
    public int GetLastIndex()
    {
        return lastIndex;
    }

    /// <summary>
    ///                     Sets the <see cref='lastIndex'/> field
    ///                     Размер вершины.
    /// </summary>
    public void SetLastIndex(int value)
    {
        this.lastIndex = value;
    }

    /// <returns>
    ///                     Количество полигонов.
    /// </returns>
    public int GetCount()
    {
        return count;
    }

    /// <summary>
    ///                     Sets the <see cref='count'/> field
    ///                     Количество полигонов.
    /// </summary>
    public void SetCount(int value)
    {
        this.count = value;
    }
}
