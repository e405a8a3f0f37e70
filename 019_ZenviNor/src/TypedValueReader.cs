/*
 * Maps the accessor's short code to a value. Code 12 gives the empty primitive, codes 24 and 36
 * give string tokens of the description, and code 35 looks up a lookup-table entry by name. Any
 * other code throws an error from CharTables.
 */
using System;

internal abstract class TypedValueReader : NamedValueReader2
{
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        switch (accessor.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.EmptyValue;
            case 24:
                return new StringToken2(accessor.GetDescription());
            case 35:
                // The name is lowered before the lookup, so "Bold" is found as "bold"; a miss
                // throws the error built by FromString.
                CodedValue value = GetLookupTable().FindByName(accessor.GetDescription().ToLowerInvariant());
                if (value == null)
                {
                    throw FromString(accessor.GetDescription());
                }

                return value;
            case 36:
                return new StringToken2(accessor.GetDescription());
        }

        throw CharTables.CreateShortError(accessor.GetShortValue());
    }
}
