/// <summary>
/// Wraps a growable array whose element type is itself a list type. GetCount reports the array's
/// capacity and SetCapacity2 resizes the array, while GetCapacity and SetCapacity only read and
/// write a separate stored number.
/// </summary>
class TypedCollection<T0> : IOrderedCollection<T0>, ArrayValueBase<T0> where T0 : class, System.Collections.IList
{
    uint capacity;
    readonly GrowableArray<T0> items = new GrowableArray<T0>(0);

    public TypedCollection()
    {
    }

    public T0 GetItems() => items.GetArray();

    public uint GetCount() => (uint)items.GetCapacity();
    public void SetCapacity2(uint value) => items.SetCapacity(value);

    public uint GetCapacity() => capacity;

    public void SetCapacity(uint value) => capacity = value;
}
