/*
 * Holds seven values and writes them back out as an ItemList2. Construction accepts
 * AlgorithmParameters directly or converts BoundSource values first, rejects null for the four
 * required parts and derives the kind from the context. The static From methods reuse an existing
 * instance or build one from a ValueList2 read. GetDataHandle emits the fields in one fixed order.
 */
using System;

internal sealed partial class SignatureInfo
     : DocumentHandleBase
{
    private readonly IntegerValue kind;
    private readonly DocumentSource4 context;
    private readonly Binding source;
    private readonly AlgorithmParameters lowerBound;
    private readonly Binding target;
    private readonly Asn1Factory options;
    private readonly AlgorithmParameters upperBound;

    /// <summary>
    /// Each BoundSource is converted with dvts() before chaining, and the ?. operator passes a null
    /// bound on as null, so both bounds stay optional.
    /// </summary>
    public SignatureInfo(DocumentSource4 context, Binding source, BoundSource lowerBound, Binding target,
        Asn1Factory options, BoundSource upperBound)
        : this(context, source, lowerBound?.dvts(), target, options, upperBound?.dvts())
    {
    }

    public SignatureInfo(DocumentSource4 context, Binding source, AlgorithmParameters lowerBound, Binding target,
        Asn1Factory options, AlgorithmParameters upperBound)
    {
        // Context, source, target and options throw ArgumentNullException when null; the two
        // bounds are stored as given, null included.
        this.context = context ?? throw new ArgumentNullException(StringTable.cgza(1245997167));
        this.source = source ?? throw new ArgumentNullException(StringTable.cgza(1245997156));
        this.lowerBound = lowerBound;
        this.target = target ?? throw new ArgumentNullException(StringTable.cgza(1245997137));
        this.options = options ?? throw new ArgumentNullException(StringTable.cgza(1245997134));
        this.upperBound = upperBound;
        // The kind is fixed at construction: dbxd when context.fbjn() is true, otherwise dbxb.
        this.kind = context.fbjn() ? IntegerValue.dbxd : IntegerValue.dbxb;
    }


    /// <summary>
    /// Null maps to null, and an existing SignatureInfo is returned as the same instance; anything
    /// else goes through ValueList2.brye into the constructor that takes its result.
    /// </summary>
    public static SignatureInfo FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is SignatureInfo value)
        {
            return value;
        }

        return new SignatureInfo(ValueList2.brye(obj));
    }


    public static SignatureInfo FromStreamStrict(ValueSource2 obj, bool isExplicit)
    {
        return new SignatureInfo(ValueList2.brye(obj, isExplicit));
    }


    /// <summary>
    /// This differs from FromStreamStrict only in reading through bryf instead of brye.
    /// </summary>
    public static SignatureInfo FromStreamLoose(ValueSource2 obj, bool isExplicit)
    {
        return new SignatureInfo(ValueList2.bryf(obj, isExplicit));
    }


    public AlgorithmParameters GetLowerBound()
    {
        return lowerBound;
    }


    public Binding GetSource()
    {
        return source;
    }


    public Binding GetTarget()
    {
        return target;
    }


    public Asn1Factory GetOptions()
    {
        return options;
    }


    /// <summary>
    /// GetOptionsView, GetTargetView, GetLowerBoundAlt and GetUpperBoundView return the same fields
    /// as their plain getters.
    /// </summary>
    public Asn1Factory GetOptionsView()
    {
        return options;
    }


    public Binding GetTargetView()
    {
        return target;
    }


    public AlgorithmParameters GetLowerBoundAlt()
    {
        return lowerBound;
    }


    public DocumentSource4 GetContext()
    {
        return context;
    }


    public AlgorithmParameters GetUpperBound()
    {
        return upperBound;
    }


    public AlgorithmParameters GetUpperBoundView()
    {
        return upperBound;
    }


    public IntegerValue GetKind()
    {
        return kind;
    }


    public override Asn1Object GetDataHandle()
    {
        // Entries are added in a fixed order of seven: kind, context, source, lower bound, target,
        // options and upper bound. The bounds go through the acer overload that takes false and 0
        // or 1, so reordering these calls changes the output.
        ItemList list = new ItemList(7);
        list.acer(kind);
        list.acer(context);
        list.acer(source);
        list.acer(false, 0, lowerBound);
        list.acer(target);
        list.acer(options);
        list.acer(false, 1, upperBound);
        return new ItemList2(list);
    }
}
