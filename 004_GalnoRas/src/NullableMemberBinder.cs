/*
 * Emulates the members of a Nullable<T> over plain objects, where null means no value and any
 * other object is the value itself. Lookups pick a prepared InvocationBase by member kind, name
 * and argument count, and a single argument must pass ConversionRules4. The InvokeMember overloads
 * then identify the chosen member by reference comparison against the same instances built in the
 * constructor.
 */
using System;
using System.Linq.Expressions;

[LabelAttribute2("Do not need this class on Java.")]
internal sealed class NullableMemberBinder : DynamicInvokerBase
{
    /// <summary>
    /// Result of GetValueOrDefault() when there is no value; it is computed from the type
    /// ReflectionHelper3.bvcw derives from the constructor argument.
    /// </summary>
    private readonly object defaultValue;
    private readonly InvocationBase defaultConstructor, valueConstructor, hasValueProperty, valueProperty, getValueOrDefaultMethod, getValueOrDefaultWithFallbackMethod, equalsMethod, getHashCodeMethod, toStringMethod, getTypeMethod;

    internal NullableMemberBinder(System.Type a)
    {
        System.Type underlyingType = ReflectionHelper3.bvcw(a);
        defaultValue = ReflectionHelper3.bvda(underlyingType);
        hasValueProperty = this.CreateMember(BindingKind.Property, typeof(bool));
        valueProperty = this.CreateMember(BindingKind.Property, underlyingType);
        getValueOrDefaultMethod = this.CreateMember(BindingKind.Method, underlyingType);
        getHashCodeMethod = this.CreateMember(BindingKind.Method, typeof(int));
        toStringMethod = this.CreateMember(BindingKind.Method, typeof(string));
        getTypeMethod = this.CreateMember(BindingKind.Method, typeof(System.Type));
        getValueOrDefaultWithFallbackMethod = this.CreateMember(BindingKind.Method, underlyingType, underlyingType);
        equalsMethod = this.CreateMember(BindingKind.Method, typeof(bool), typeof(object));
        defaultConstructor = this.CreateMember(BindingKind.Constructor, a);
        valueConstructor = this.CreateMember(BindingKind.Constructor, a, underlyingType);
    }

    private InvocationBase CreateMember(BindingKind a, System.Type b) { return new InvocationBase(this, null, a, null, b); }

    /// <summary>
    /// The one-parameter form adds an ArgumentBinding for c, and MatchFirstArgument compares the
    /// caller's argument with the handle's first provider.
    /// </summary>
    private InvocationBase CreateMember(BindingKind a, System.Type b, System.Type c) { return new InvocationBase(this, null, a, null, b, new ArgumentBinding[] { new ArgumentBinding(c) }); }

    internal override InvocationBase Invoke8(TypeMapping[] a)
    {
        // No arguments give the empty-nullable constructor, and one argument must pass the
        // conversion check for the value constructor. Any larger count returns null.
        switch (a.Length)
        {
            case 0:
                return this.defaultConstructor;
            case 1:
                return MatchFirstArgument(this.valueConstructor, a);
            default:
                return null;
        }
    }

    internal override InvocationBase Invoke6(object a, string b)
    {
        switch (b)
        {
            // nameof yields only the member name, so the byte type argument has no effect on the
            // matched string.
            case nameof(System.Nullable<byte>.HasValue):
                return this.hasValueProperty;
            case nameof(System.Nullable<byte>.Value):
                return this.valueProperty;
            default:
                return null;
        }
    }

    internal override InvocationBase Invoke4(object a, string b, TypeMapping[] c)
    {
        // Methods are picked by argument count first, then by name; unmatched combinations return
        // null rather than throwing.
        switch (c.Length)
        {
            case 0:
                switch (b)
                {
                    case nameof(System.Nullable<byte>.GetValueOrDefault):
                        return this.getValueOrDefaultMethod;
                    case nameof(object.GetHashCode):
                        return this.getHashCodeMethod;
                    case nameof(object.ToString):
                        return this.toStringMethod;
                    case nameof(object.GetType):
                        return this.getTypeMethod;
                    default:
                        return null;
                }
            case 1:
                switch (b)
                {
                    case nameof(System.Nullable<byte>.GetValueOrDefault):
                        return MatchFirstArgument(this.getValueOrDefaultWithFallbackMethod, c);
                    case nameof(object.Equals):
                        return MatchFirstArgument(this.equalsMethod, c);
                    default:
                        return null;
                }
            default:
                return null;
        }
    }

    private static InvocationBase MatchFirstArgument(InvocationBase a, TypeMapping[] b)
    {
        // Only index 0 is read; every caller reaches here with exactly one argument.
        TypeMapping c = b[0];
        if (ConversionRules4.IsConversionAllowed(c, a.GetProviders()[0]))
            return a;

        return null;
    }

    /// <summary>
    /// c is the nullable itself. For example, on null HasValue returns false, GetValueOrDefault
    /// returns the precomputed default, GetHashCode gives 0 and ToString gives an empty string.
    /// </summary>
    internal override object InvokeMember(InvocationBase a, object b, object c)
    {
        if (a == this.defaultConstructor) return null;
        if (a == this.hasValueProperty) return c != null;
        if (a == this.valueProperty)
        {
            // Mirrors Nullable<T>.Value throwing when there is no value.
            if (c == null)
                throw new System.InvalidOperationException("Nullable object must have a value.");

            return c;
        }
        if (a == this.getValueOrDefaultMethod)
        {
            if (c == null)
                return this.defaultValue;

            return c;
        }
        if (a == this.getHashCodeMethod)
            return c != null ? c.GetHashCode() : 0;
        if (a == this.toStringMethod)
        {
            if (c == null)
                return string.Empty;

            return c.ToString();
        }
        if (a == this.getTypeMethod)
            return c.GetType();

        // Reached when the handle is not one of this binder's no-argument members.
        throw new System.InvalidOperationException();
    }

    internal override object InvokeMember(InvocationBase a, object b, object c, object d)
    {
        // Constructing from a value just returns that value, because null-or-object is the whole
        // representation.
        if (a == this.valueConstructor) return d;
        if (a == this.getValueOrDefaultWithFallbackMethod)
        {
            if (c == null)
                return d;

            return c;
        }
        if (a == this.equalsMethod)
            return object.Equals(c, d);

        throw new System.InvalidOperationException();
    }
}
