/*
 * Reads a coded value's definition list by position into origin, size, an optional target length
 * and an optional color limit. An EndMarker item stops reading and sets hasEndMarker. Instances
 * are built only through Create.
 */
using System.Collections.Generic;

internal sealed class ParsedEntity : TypedWrapper
{
    private readonly WeightedOwner target;
    private readonly Color2? limit;
    private readonly WeightedOwner origin;
    private readonly bool hasEndMarker;
    private readonly WeightedOwner size;

    private ParsedEntity(CodedValue value) : base(value)
    {
        IEnumerator<CodedValue> enumerator = ((NodeList)(object)GetDefinition()).GetEnumerator();
        int index = 0;
        for (; enumerator.MoveNext(); index++)
        {
            // This is a reference comparison with the shared marker. Fields for positions at or
            // after the marker keep their defaults.
            if ((object)enumerator.Current == (object)StyleCatalog.Primitives2.EndMarker)
            {
                hasEndMarker = true;
                return;
            }

            switch (index)
            {
                case 0:
                    origin = CssLength.FromAny(enumerator.Current);
                    break;
                case 1:
                    size = CssLength.FromAny(enumerator.Current);
                    break;
                // The third item becomes the target only when it is a LengthValue or
                // UnitDimension. Anything else is cast and read as the limit color, so a list of
                // (origin, size, color) fills limit and leaves target unset.
                case 2:
                    if (enumerator.Current is LengthValue || enumerator.Current is UnitDimension)
                    {
                        target = CssLength.FromAny(enumerator.Current);
                        break;
                    }

                    limit = ((KeyedPropertyBase)(object)enumerator.Current).GetBrush().ToColor();
                    break;
                // A fourth item sets limit and overwrites a color taken from the third position.
                // Items past the fourth are read but ignored.
                case 3:
                    limit = ((KeyedPropertyBase)(object)enumerator.Current).GetBrush().ToColor();
                    break;
            }
        }
    }

    internal static ParsedEntity Create(CodedValue value)
    {
        return new ParsedEntity(value);
    }

    public bool HasEndMarker()
    {
        return hasEndMarker;
    }

    public Color2? Limit()
    {
        return limit;
    }

    public WeightedOwner Target()
    {
        return target;
    }

    public WeightedOwner Size()
    {
        return size;
    }

    public WeightedOwner Origin()
    {
        return origin;
    }
}
