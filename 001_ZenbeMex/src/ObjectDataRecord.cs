/*
 * Holds eight parts of a record and serializes them in a fixed order into an AsnObject. The
 * constructor requires parent, source and sink to be non-null and leaves the other five optional.
 * The static From methods either pass through an existing record or build a new one from a parsed
 * ArgumentList. Serialize adds the members in field order, and the five optional ones carry tag
 * numbers 0 to 4.
 */
using System;

internal sealed partial class ObjectDataRecord : NodeBase2
{
    private readonly HeaderBlock parent;
    private readonly CertificateChain context;
    private readonly CertificateChain2 primaryTarget;
    private readonly PairExpression options;
    private readonly CertificateChain2 secondaryTarget;
    private readonly PairRecord source;
    private readonly OrderedMap2 handle;
    private readonly ContextRef2 sink;

    /// <summary>
    /// Passing null for parent, source or sink throws ArgumentNullException. Null for the other
    /// five is accepted and kept.
    /// </summary>
    public ObjectDataRecord(HeaderBlock parent, CertificateChain context, CertificateChain2 primaryTarget, PairExpression options, CertificateChain2 secondaryTarget, PairRecord source, OrderedMap2 handle, ContextRef2 sink)
    {
        this.parent = parent ?? throw new ArgumentNullException(StringTable2.Lookup(-2077950791));
        this.context = context;
        this.primaryTarget = primaryTarget;
        this.options = options;
        this.secondaryTarget = secondaryTarget;
        this.source = source ?? throw new ArgumentNullException(StringTable2.Lookup(-2077950794));
        this.handle = handle;
        this.sink = sink ?? throw new ArgumentNullException(StringTable2.Lookup(-2077950813));
    }

    /// <summary>
    /// Returns null for null input and returns the same instance when the value is already a
    /// record. Any other value is parsed through ArgumentList.Parse into a new record.
    /// </summary>
    public static ObjectDataRecord FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ObjectDataRecord record = value as ObjectDataRecord;
        if (record != null)
        {
            return record;
        }
        return new ObjectDataRecord(ArgumentList.Parse(value));
    }

    public static ObjectDataRecord FromStream(SourceStream stream, bool flag) => 
        new ObjectDataRecord(ArgumentList.Parse(stream, flag));

    public static ObjectDataRecord FromBuffer(SourceStream stream, bool flag) => 
        new ObjectDataRecord(ArgumentList.ParseBuffer(stream, flag));

    /// <summary>
    /// Looks up the entry stored under ConstantKey36 in the map and converts it with FromObject, so
    /// a null entry gives null.
    /// </summary>
    public static ObjectDataRecord FromHandle(OrderedMap2 map) => 
        FromObject(OrderedMap2.LookupEntry(map, OrderedMap2.ConstantKey36));

    public OrderedMap2 GetHandle() => 
        this.handle;

    public CertificateChain2 GetPrimaryTarget() => 
        this.primaryTarget;

    public HeaderBlock GetParent() => 
        this.parent;

    public CertificateChain GetContext() => 
        this.context;

    public ContextRef2 GetSink() => 
        this.sink;

    public CertificateChain2 GetSecondaryTarget() => 
        this.secondaryTarget;

    public PairRecord GetSource() => 
        this.source;

    public PairExpression GetOptions() => 
        this.options;

    public override AsnObject Serialize()
    {
        // The list is sized for the eight members added below.
        ItemList5 items = new ItemList5(8);
        items.Add(this.parent);
        // Optional members are added with the flag true and tag numbers 0 to 4, in field order:
        // context, primaryTarget, options, secondaryTarget, handle. Parent, source and sink are
        // added without a tag. Reordering these calls changes the serialized sequence.
        items.Add(true, 0, this.context);
        items.Add(true, 1, this.primaryTarget);
        items.Add(true, 2, this.options);
        items.Add(true, 3, this.secondaryTarget);
        items.Add(this.source);
        items.Add(true, 4, this.handle);
        items.Add(this.sink);
        return new ValueCollection2(items);
    }
}
