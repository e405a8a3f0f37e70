/*
 * Chooses an argument descriptor from its settings. A non-null value comes first, then the array
 * flag, then the default flag, and otherwise a plain descriptor. The nested subclasses only store
 * their extra data when they are constructed.
 */
using System;

internal static class ValueAccessorFactory
{
    internal static ArgumentInfo2 Create(Type type, Object value, bool isArray, bool useDefault,
        Object defaultValue)
    {
        return CreateAccessor(type, value, isArray, useDefault, defaultValue);
    }

    private static ArgumentInfo2 CreateAccessor(Type type, Object value, bool isArray, bool useDefault,
        Object defaultValue)
    {
        // Order settles overlaps: a non-null value with isArray true still gives a constant
        // accessor, and useDefault is checked only when value is null and isArray is false.
        if (value != null)
        {
            return new ConstantAccessor(type, value);
        }
        if (isArray)
        {
            return new ArrayAccessor(type);
        }
        if (useDefault)
        {
            return new DefaultValueAccessor(type, defaultValue);
        }
        return new ArgumentInfo2(type);
    }

    private sealed class ConstantAccessor : ArgumentInfo2
    {
        private readonly Object value;

        internal ConstantAccessor(Type type, Object value)
            : base(type)
        {
            this.value = value;
        }
    }

    private sealed class ArrayAccessor : ArgumentInfo2
    {
        private readonly Argument2 elementArgument;

        internal ArrayAccessor(Type type)
            : base(type)
        {
            // GetElementType returns null for types that are not array, pointer or by-ref types,
            // and that null is passed on unchanged.
            elementArgument = new Argument2(type.GetElementType());
        }
    }

    private sealed class DefaultValueAccessor : ArgumentInfo2
    {
        private readonly Object defaultValue;

        internal DefaultValueAccessor(Type type, Object defaultValue)
            : base(type)
        {
            this.defaultValue = defaultValue;
        }
    }
}
