/// <summary>
/// Every one of the fifteen methods takes an int index first and returns an IRequest. They differ
/// by extra arguments: an IAccessFilter, NodeReference, FlagSet3, IBlockSink, IByteTransform,
/// IKeyProvider2 with IPolicyCheck, or PackedResource. IDocumentPart2.Header returns this type.
/// </summary>
internal interface IRecordCollection
{
    IRequest Get(int index);

    IRequest Get(int index, IAccessFilter filter);

    IRequest Get(int index, NodeReference reference);

    IRequest Find(int index, IAccessFilter filter);

    IRequest Find(int index, NodeReference reference);

    IRequest Find(int index);

    IRequest Fetch(int index);

    IRequest Get(int index, FlagSet3 flags);

    IRequest Lookup(int index);

    IRequest Find(int index, FlagSet3 flags);

    IRequest Get(int index, IBlockSink sink, IAccessFilter filter);

    IRequest Get(int index, IByteTransform transform, NodeReference reference, FlagSet3 flags);

    IRequest Resolve(int index);

    IRequest Get(int index, IKeyProvider2 keyProvider, IPolicyCheck policy);

    IRequest Get(int index, PackedResource resource);
}
