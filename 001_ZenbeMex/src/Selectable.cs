/*
 * Pairs a required ContentWrapper with an optional TimedValue. Objects and source streams are
 * first turned into an ArgumentList, and the private constructor maps its one or two entries to
 * the two fields. ToSerializedNode writes the pair back in the same order into a value collection.
 */
using System;
using System.Linq;

internal sealed class Selectable : NodeBase2
{
    #region Construction

    private Selectable(ArgumentList arguments)
    {
        int count = arguments.Count;
        // Only one or two arguments are accepted. For example, three entries throw, and the count
        // is included in the message.
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077922664));

        wrapper = ContentWrapper.FromObject(arguments[0]);
        if (count > 1)
            timedValue = TimedValue.FromObject(arguments[1]);
    }

    public Selectable(ContentWrapper wrapper) : this(wrapper, null)
    {
    }

    public Selectable(ContentWrapper wrapper, TimedValue timedValue)
    {
        // The wrapper is required, but timedValue may be null, which is also what the one-argument
        // constructor passes.
        this.wrapper = wrapper ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922667));
        this.timedValue = timedValue;
    }

    #endregion

    #region Other

    public static Selectable FromObject(object obj)
    {
        // Null input gives null rather than an exception, and an existing Selectable is returned
        // as it is, without being rebuilt.
        if (obj == null)
            return null;
        Selectable selectable = obj as Selectable;
        if (selectable != null)
            return selectable;
        return new Selectable(ArgumentList.FromObject(obj));
    }

    public static Selectable FromSource(SourceStream source, bool isExplicit)
    {
        return new Selectable(ArgumentList.FromStream(source, isExplicit));
    }

    public static Selectable FromSourceStrict(SourceStream source, bool isExplicit)
    {
        return new Selectable(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public ContentWrapper GetFirst()
    {
        return wrapper;
    }

    public TimedValue GetSecond()
    {
        return timedValue;
    }

    public override AsnObject ToSerializedNode()
    {
        ItemList5 items = new ItemList5(2);
        items.Add(wrapper);
        items.AddOptional(timedValue);
        return new ValueCollection2(items);
    }

    #endregion

    #region Fields

    private readonly ContentWrapper wrapper;
    private readonly TimedValue timedValue;

    #endregion
}
