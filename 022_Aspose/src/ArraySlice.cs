/// <summary>
/// Slice over a shared array: Skip and Take make new slices on the same array from the inherited
/// start and count, while ToArray returns the whole backing array rather than just the range.
/// </summary>
internal sealed class ArraySlice<T> : ArraySlice2<T> {
private readonly T[] array;

public ArraySlice(T[] array, long startIndex, long length) : base(startIndex, length) {
this.array = array;
}

[System.Runtime.CompilerServices.SpecialName]
public override T[] ToArray() {
return this.array;
}

[System.Runtime.CompilerServices.SpecialName]
public override object AsObject() {
return array.SyncRoot;
}

public override ArraySlice2<T> Skip(long offset) {
return new ArraySlice<T>(array, this.start + offset, this.count - offset);
}

public override ArraySlice2<T> Take(long length) {
return new ArraySlice<T>(array, this.start, length);
}
}
