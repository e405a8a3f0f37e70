/// <summary>
/// Progress event arguments that describe one node, with factory methods that pick its ObjectKind
/// and set the code, stage, message and byte counts that kind needs.
/// </summary>
internal sealed class ContainerNode : ProgressEventArgs
{
    private int extraCount;

    /// <summary>
    /// isSection chooses Section over Structure. This is the only constructor that sets extraCount,
    /// which stays 0 for nodes made any other way.
    /// </summary>
    internal ContainerNode(string ns, bool isSection, int code, int extraCount, CipherOptions options)
        : base(ns, isSection ? ObjectKind.Section : ObjectKind.Structure)
    {
        this.SetCode(code);
        this.SetStage(options);
        this.extraCount = extraCount;
    }

    internal ContainerNode()
    {
    }

    internal ContainerNode(string ns, ObjectKind kind)
        : base(ns, kind)
    {
    }

    internal static ContainerNode CreateExtended(string ns, CipherOptions options, long bytesTotal, long bytesDone)
    {
        ContainerNode token = new ContainerNode(ns, ObjectKind.Extended);
        // The message is set to the same ns text given to the base.
        token.SetMessage(ns);
        token.SetStage(options);
        token.SetBytesTotal(bytesTotal);
        token.SetBytesDone(bytesDone);
        return token;
    }

    internal static ContainerNode CreateSimple(string ns)
    {
        ContainerNode token = new ContainerNode(ns, ObjectKind.Simple);
        return token;
    }

    internal static ContainerNode CreateNamed(string ns)
    {
        ContainerNode token = new ContainerNode(ns, ObjectKind.Named);
        return token;
    }

    public int GetExtraCount()
    {
        return extraCount;
    }
}
