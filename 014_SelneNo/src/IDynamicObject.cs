/// <summary>
/// Helper contract in which every method takes or returns plain object, so one implementation can
/// clone, combine, size, label, index, slice, push and peek values whose concrete types only it
/// knows. Values can also be resolved from or created with IRegion data, by index or by name.
/// </summary>
internal interface IDynamicObject
{
    object Resolve(IRegion region);
    object Clone(object value);
    object GetCopy(object value);
    object GetNew();
    /// <summary>
    /// Create is the only member that takes an ImageLoadException; it receives it together with a
    /// colour-space resolver and start and end regions.
    /// </summary>
    object Create(IColorSpaceResolver resolver, IRegion start, IRegion end, ImageLoadException error);
    bool IsNull(object value);
    void Set(object target, object value);
    object Combine(object first, object second);
    object Release(object value);
    int GetSize(object value);
    object Combine(IRegion region, object value);
    object Resolve(int index, IRegion region);
    object Resolve(int index, IRegion region, string name);
    object Resolve(int index, string name);
    int GetLength(object value);
    void SetLength(object value, int length);
    string GetLabel(object value);
    void SetLabel(object value, string label);
    /// <summary>
    /// GetType takes an argument, so on an implementing class it overloads the parameterless
    /// object.GetType instead of hiding it.
    /// </summary>
    IRegion GetType(object value);
    void Assign(object value, IRegion start, IRegion end);
    int GetOffset(object value);
    int GetIndex(object value);
    object Slice(object value, int start);
    void Insert(object value, int index, object item);
    object GetItem(object value, int index);
    int GetRank(object value);
    object Peek(object value);
    void Push(object target, object value);
    int GetDepth(object value);
    void SetDepth(object value, int depth);
    /// <summary>
    /// Addresses an item by row and column, the same signature that IStatsCollector.SetItem
    /// declares.
    /// </summary>
    void SetItem(object target, int row, int column, object value);
}
