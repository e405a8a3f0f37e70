using System;

/// <summary>
/// Holds either a shape wrap info or a key descriptor.
/// </summary>
internal sealed class DataSourceWrapper : NodeBase2, Asn1Tagged
{
    private readonly ShapeWrapInfo wrapInfo;
    private readonly KeyDescriptor keyDescriptor;

    /// <summary>
    /// Creates the wrapper from a shape wrap info.
    /// </summary>
    public DataSourceWrapper(ShapeWrapInfo d)
    {
        wrapInfo = d;
    }

    /// <summary>
    /// Creates the wrapper from a key descriptor.
    /// </summary>
    public DataSourceWrapper(KeyDescriptor d)
    {
        keyDescriptor = d;
    }

    /// <summary>
    /// Returns a wrapper for the specified node, or null if the node cannot be wrapped.
    /// </summary>
    public static DataSourceWrapper TryCreate(NodeBase2 d)
    {
        // A null node throws rather than returning null, so a null result always means an
        // unwrappable node.
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077928389));
        }

        // An existing wrapper is returned as is, so wrapping twice never nests wrappers.
        if (d is DataSourceWrapper existing)
        {
            return existing;
        }

        // The key descriptor is tried first; a node that both wraps as a key and has a source
        // stream becomes buffer-backed.
        KeyDescriptor descriptor = KeyDescriptor.Wrap(d);
        if (descriptor != null)
        {
            return new DataSourceWrapper(descriptor);
        }

        SourceStream source = SourceStream.FromNode(d);
        if (source != null)
        {
            // A source stream without tag 0 falls through to the null result.
            if (source.HasTag(0))
            {
                return new DataSourceWrapper(ShapeWrapInfo.FromShapeWithFallback(source, false));
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true if this object holds a key descriptor.
    /// </summary>
    public bool IsBufferBacked()
    {
        return keyDescriptor != null;
    }
    
    /// <summary>
    /// Returns the held object.
    /// </summary>
    public NodeBase2 GetSource()
    {
        if (keyDescriptor != null)
        {
            return keyDescriptor;
        }

        return wrapInfo;
    }

    /// <summary>
    /// Exactly one of the two fields is set by each constructor, so the key descriptor check
    /// decides the whole encoding.
    /// </summary>
    public override AsnObject ToStreamHandle()
    {
        if (keyDescriptor != null)
        {
            return keyDescriptor.ToSequence();
        }

        return new CurveFactory(false, 0, wrapInfo);
    }
}
