/*
 * Wraps an algorithm identifier made of a general name, a required argument list, an ordered map
 * of parameters and a header-block default, and encodes them as one ASN.1 collection. The static
 * factories take an existing instance, a plain object or a tagged stream and route each through an
 * argument list into the single-argument constructor. ToAsn1Object fixes the element order: an
 * optional tag 0 default, tag 1 algorithm, the untagged argument list, then tag 2 parameters.
 */
using System;

internal sealed partial class AlgorithmIdentifier2 : NodeBase2
{
    public AlgorithmIdentifier2(GeneralName algorithm, ArgumentList objectId, OrderedMap2 parameters)
    {
        this.parameterDefault = AlgorithmIdentifier2.DefaultParameter;
        this.explicitDefault = false;
        this.algorithm = algorithm;
        // objectId must not be null. The other arguments are stored as given, and the default and
        // explicit flag always start at fixed values in this constructor.
        this.objectId = (objectId ?? throw new ArgumentNullException(StringTable2.Lookup(-2077944977)));
        this.parameters = parameters;
    }

    public static AlgorithmIdentifier2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        AlgorithmIdentifier2 identifier = value as AlgorithmIdentifier2;
        if (identifier != null)
        {
            return identifier;
        }
        // Any other non-null object is converted through ArgumentList.FromObject rather than cast.
        return new AlgorithmIdentifier2(ArgumentList.FromObject(value));
    }

    public static AlgorithmIdentifier2 FromTaggedObject(SourceStream source, bool explicitly)
    {
        return new AlgorithmIdentifier2(ArgumentList.FromStream(source, explicitly));
    }

    public static AlgorithmIdentifier2 FromTaggedOptional(SourceStream source, bool explicitly)
    {
        return new AlgorithmIdentifier2(ArgumentList.ReadFromStream(source, explicitly));
    }

    public HeaderBlock GetParameterDefault()
    {
        return this.parameterDefault;
    }

    public GeneralName GetAlgorithm()
    {
        return this.algorithm;
    }

    public ArgumentList GetObjectId()
    {
        return this.objectId;
    }

    public OrderedMap2 GetParameters()
    {
        return this.parameters;
    }

    public override AsnObject ToAsn1Object()
    {
        ItemList5 items = new ItemList5(4);
        // The tag 0 element is written only when the explicit flag is set or the default differs
        // from HeaderBlock.Default. With the values the first constructor sets, it is left out.
        if (this.explicitDefault || !AlgorithmIdentifier2.DefaultParameter.IsEqual(this.parameterDefault))
        {
            items.Add(new CurveFactory(true, 0, this.parameterDefault));
        }
        items.Add(true, 1, this.algorithm);
        items.Add(this.objectId);
        items.Add(true, 2, this.parameters);
        return new ValueCollection2(items);
    }

    private readonly HeaderBlock parameterDefault;

    private readonly bool explicitDefault;

    private readonly GeneralName algorithm;

    private readonly ArgumentList objectId;

    private readonly OrderedMap2 parameters;

    private static readonly HeaderBlock DefaultParameter = HeaderBlock.Default;
}
