// / <summary>
// /   Class to read an empty table object
// / </summary>
internal sealed class WrappedHandle : TypedWrapper
{
    private WeightedOwner handle;
    // / <summary>
    // /   Initializes a new instance of the <see cref="WrappedHandle" /> class.
    // / </summary>
    // / <param name="reader">The reader.</param>
    private WrappedHandle(CodedValue reader) : base(reader)
    {
        handle = CssLength.FromValue(reader);
    }

    // / <summary>
    // /   Method to create instance of class WrappedHandle.
    // / </summary>
    // / <param name="reader">binary stream reader.</param>
    // / <returns>
    // /   new instance of class WrappedHandle.
    // / </returns>
    internal static WrappedHandle Create(CodedValue reader) 
    {
        return new WrappedHandle(reader);
    }

    // / <summary>
    // /   Gets the control B.
    // / </summary>
    public WeightedOwner GetHandle() 
    {
        return handle;
    }
}
