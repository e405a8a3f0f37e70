/*
 * Base for converters tied to a target type through TypeKey, with a tag stored as an IndexPair2 of
 * 0 and the tag. The Ensure and Convert methods obtain an AsnObject from bytes or a source stream
 * and pass it through EnsureInstance. EnsureInstance returns the value only when it is an instance
 * of the target type and throws InvalidOperationException otherwise. CreateValue and
 * CreateValueFromKey throw unless a derived class overrides them.
 */
using System;

/// <summary>
/// Base class for converters that produce values of a given type.
/// </summary>
internal abstract class ValueConverter5 : TypeKey
{
    internal readonly IndexPair2 tagRange;

    internal ValueConverter5(Type type, int tag)
        : base(type)
    {
        tagRange = IndexPair2.Create(0, tag);
    }

    // Returns the value when it is of the target type, otherwise throws.
    internal AsnObject EnsureInstance(AsnObject value)
    {
        // IsInstanceOfType is false for null, so a null value also throws.
        if (GetTargetType().IsInstanceOfType(value))
            return value;

        throw new InvalidOperationException(StringTable2.Lookup(-2077905213) + TypeNameFormatter2.akeo(value));
    }

    internal virtual AsnObject CreateValue(ByteSequence sequence)
    {
        throw new InvalidOperationException(StringTable2.Lookup(-2077905175));
    }

    internal virtual AsnObject CreateValueFromKey(ArgumentList arguments)
    {
        throw new InvalidOperationException(StringTable2.Lookup(-2077908732));
    }

    internal AsnObject EnsureFromBytes(byte[] data)
    {
        return EnsureInstance(AsnObject.aszc(data));
    }

    internal AsnObject EnsureFromSource(SourceStream source, bool flag)
    {
        // Goes through StructureFactory.awwv first, unlike ConvertFromSource, which calls acex on
        // the source directly.
        return EnsureInstance(StructureFactory.awwv(source).acex(flag, this));
    }

    internal AsnObject ConvertFromSource(SourceStream source, bool flag)
    {
        return EnsureInstance(source.acex(flag, this));
    }

    internal IndexPair2 GetBounds()
    {
        return tagRange;
    }
}
