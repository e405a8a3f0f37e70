internal sealed class ArraySlice<T> : ArraySlice3<T> {
    
    private readonly T[] array;
    
    public ArraySlice(T[] array, long offset, long length) : 
            base(offset, length) {
        this.array = array;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public override T[] GetArray() {
        return this.array;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public override object __nd835ccc210dec9430e5d1fab() {
        return this.array.SyncRoot;
    }
    
    /// <summary>
    /// Shares the same array. It drops the first count elements by moving Offset forward and taking
    /// count off clmi.
    /// </summary>
    public override ArraySlice3<T> Slice(long count) {
        return new ArraySlice<T>(this.array, (this.Offset + count), (this.clmi - count));
    }
    
    /// <summary>
    /// Same array and offset; only the length changes.
    /// </summary>
    public override ArraySlice3<T> Resize(long length) {
        return new ArraySlice<T>(this.array, this.Offset, length);
    }
}
