/// <summary>
/// Describes one call to be performed, with a kind that tells which parameters are set.
/// </summary>
internal sealed class DictOperation : ProgressEventArgs
{
    internal DictOperation()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DictOperation" /> class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="kind">The kind.</param>
    private DictOperation(string type, ObjectKind kind)
        : base(type, kind)
    {
    }

    /// <summary>
    /// Sets only the integer parameter; the other fields stay as the base class leaves them.
    /// </summary>
    internal static DictOperation Create(string type, int parameter)
    {
        DictOperation imageResourceBlock;
        imageResourceBlock = new DictOperation(type, ObjectKind.Call1IntParam);
        imageResourceBlock.SetCode(parameter);
        return (imageResourceBlock);
    }

    internal static DictOperation Create(string type, CipherOptions method,
        int firstParameter)
    {
        DictOperation imageResourceBlock;
        imageResourceBlock = new DictOperation(type, ObjectKind.Call1IntParam1MethodParam);
        imageResourceBlock.SetCode(firstParameter);
        imageResourceBlock.SetStage(method);
        return (imageResourceBlock);
    }

    /// <summary>
    /// Creates an operation with no parameters.
    /// </summary>
    /// <param name="type">The type.</param>
    internal static DictOperation Create(string type)
    {
        DictOperation imageResourceBlock;
        imageResourceBlock = new DictOperation(type, ObjectKind.Call0Params);
        return (imageResourceBlock);
    }


    /// <summary>
    /// Creates an operation with a method parameter and two long parameters.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="method">The method parameter.</param>
    /// <param name="firstParameter">The first parameter.</param>
    /// <param name="secondParameter">The second parameter.</param>
    internal static DictOperation Create(string type, CipherOptions method,
        long firstParameter, long secondParameter)
    {
        DictOperation imageResourceBlock;
        imageResourceBlock = new DictOperation(type, ObjectKind.Call1MethodParam2LongParams);
        // The first long is stored as the total and the second as the done count.
        imageResourceBlock.SetStage(method);
        imageResourceBlock.SetBytesTotal(firstParameter);
        imageResourceBlock.SetBytesDone(secondParameter);
        return (imageResourceBlock);
    }

    /// <summary>
    /// Creates a named operation with no parameters.
    /// </summary>
    /// <param name="type">The type.</param>
    internal static DictOperation CreateNamed(string type)
    {
        DictOperation imageResourceBlock;
        imageResourceBlock = new DictOperation(type, ObjectKind.CallNamed);
        return (imageResourceBlock);
    }
}
