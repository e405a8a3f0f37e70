/// <summary>
/// A slice of an underlying array.
/// </summary>
/// <typeparam name="T">The element type.</typeparam>
internal abstract class ArraySlice3<T>
{
    #region fields

    /// <summary>
    /// Both fields are readonly, so Slice and Resize can express a different offset or length only
    /// through another instance.
    /// </summary>
    public readonly long Offset;
    public readonly long Length;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySlice3{T}" /> class.
    /// </summary>
    /// <param name="offset">The offset in the underlying array.</param>
    /// <param name="length">The slice length.</param>
    protected ArraySlice3(long offset, long length)
    {
        this.Offset = offset;
        this.Length = length;
    }

    #endregion

    #region Abstract

    public abstract T[] GetArray();
    public abstract object GetStorage();
    public abstract ArraySlice3<T> Slice(long offset);
    public abstract ArraySlice3<T> Resize(long length);

    #endregion

    #region Methods

    /// <summary>
    /// Determines whether this slice covers the whole underlying array.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if the slice starts at zero and spans the whole array; otherwise, <c>false</c>.
    /// </returns>
    public bool IsWholeArray()
    {
        // Offset 0 with length 10 over a 10-element array counts as whole. Offset 0 with length 9
        // does not.
        return this.Offset == 0L && this.Length == this.GetArray().Length;
    }

    #endregion
}
