/// <summary>
/// Wraps a SequenceBase built from content keys, an ArgumentList, another sequence or a source
/// stream, and converts arbitrary objects through GetInstance.
/// </summary>
internal sealed class SequenceWrapper : SequenceBase
{
    public SequenceWrapper(ContentKey key) : base(new ContentKey[] { key }) { }

    public SequenceWrapper(ContentKey[] keys) : base(keys) { }

    [System.Obsolete("Use 'GetInstance' instead")]
    public SequenceWrapper(ArgumentList arguments) : base(arguments) { }

    internal SequenceWrapper(SequenceBase sequence) : base(sequence) { }

    /// <summary>
    /// Returns null for null and returns an existing SequenceWrapper as it is; any other
    /// SequenceBase goes through the copy constructor, and all other values are parsed by
    /// ArgumentList.amml.
    /// </summary>
    public static SequenceWrapper GetInstance(object value)
    {
        if (value == null)
            return null;

        if (value is SequenceWrapper set)
            return set;

        if (value is SequenceBase set2)
            return new SequenceWrapper(set2);

        return new SequenceWrapper(ArgumentList.amml(value));
    }

    public static SequenceWrapper GetInstanceFromTagged(SourceStream source, bool explicitTagging)
    {
        return new SequenceWrapper(ArgumentList.amml(source, explicitTagging));
    }

    /// <summary>
    /// Same as GetInstanceFromTagged except that it parses with ammm instead of amml.
    /// </summary>
    public static SequenceWrapper GetOptional(SourceStream source, bool explicitTagging)
    {
        return new SequenceWrapper(ArgumentList.ammm(source, explicitTagging));
    }
}
