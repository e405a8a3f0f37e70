/*
 * Holds four required parts and an optional fifth, and turns them into a ValueCollection2 in
 * Serialize. The constructor rejects a null in any of the first four parts but lets the fifth be
 * null. The static factories accept an existing instance, any other object, or a SourceStream, and
 * leave the parsing to ArgumentList before wrapping the result.
 */
using System;

internal sealed partial class CompositeKey7: NodeBase2
{
    private readonly SourceArgs firstPart;

    private readonly ObjectPair2 secondPart;

    private readonly Marker thirdPart;

    private readonly Marker fourthPart;

    private readonly OrderedMap2 fifthPart;

    /// <summary>
    /// Leaves the fifth part null.
    /// </summary>
    public CompositeKey7(SourceArgs d, ObjectPair2 e, Marker x, Marker y)
        : this(d, e, x, y, null)
    {
    }

    public CompositeKey7(SourceArgs d, ObjectPair2 e, Marker x, Marker y, OrderedMap2 z)
    {
        // Each required part throws ArgumentNullException with a looked-up parameter name, while z
        // is stored as given.
        firstPart = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926873));
        secondPart = e ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926820));
        thirdPart = x ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926839));
        fourthPart = y ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926842));
        fifthPart = z;
    }

    /// <summary>
    /// Null input gives null, and an existing CompositeKey7 is returned as the same instance rather
    /// than rebuilt.
    /// </summary>
    public static CompositeKey7 FromObject(object d)
    {
        if (d == null)
        {
            return null;
        }

        if (d is CompositeKey7 result)
        {
            return result;
        }

        return new CompositeKey7(ArgumentList.FromObject(d));
    }

    public static CompositeKey7 Create(SourceStream d, bool e)
    {
        return new CompositeKey7(ArgumentList.FromStream(d, e));
    }

    /// <summary>
    /// Differs from Create only in reading through ArgumentList.ReadFromStream instead of
    /// FromStream; e is passed through unchanged.
    /// </summary>
    public static CompositeKey7 CreateChecked(SourceStream d, bool e)
    {
        return new CompositeKey7(ArgumentList.ReadFromStream(d, e));
    }

    public SourceArgs GetFirstPart()
    {
        return firstPart;
    }

    public ObjectPair2 GetSecondPart()
    {
        return secondPart;
    }

    public Marker GetThirdPart()
    {
        return thirdPart;
    }

    public Marker GetFourthPart()
    {
        return fourthPart;
    }

    public OrderedMap2 GetFifthPart()
    {
        return fifthPart;
    }

    public override AsnObject Serialize()
    {
        // The list is sized for five entries, filled with the four required parts first and then
        // the possibly null fifth part through a separate call.
        ItemList5 items = new ItemList5(5);
        items.eivr(firstPart, secondPart, thirdPart, fourthPart);
        items.eivt(fifthPart);
        return new ValueCollection2(items);
    }
}
