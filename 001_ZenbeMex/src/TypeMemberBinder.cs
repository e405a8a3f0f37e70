/*
 * Resolves and runs member calls for a value of the type that GetNotNullableType derives from
 * objectType, with null standing for an absent value. Lookups pick one of ten prebuilt
 * CallSiteBase accessors by name and argument count. The Invoke methods recognise accessors by
 * reference and compute each result directly from thisObject and the argument.
 */
using System;

internal sealed class TypeMemberBinder : Dispatcher
{
    /// <summary>
    /// Returned by mGetValueOrDefault when thisObject is null.
    /// </summary>
    private readonly object mDefaultValue;
    private readonly CallSiteBase mConstructor;
    private readonly CallSiteBase mConstructorWithValue;
    private readonly CallSiteBase mHasValue;
    private readonly CallSiteBase mValue;
    private readonly CallSiteBase mGetValueOrDefault;
    private readonly CallSiteBase mGetValueOrDefaultWithArg;
    private readonly CallSiteBase mEquals;
    private readonly CallSiteBase mGetHashCode;
    private readonly CallSiteBase mToString;
    private readonly CallSiteBase mGetType;

    internal TypeMemberBinder(System.Type objectType)
    {
        System.Type type = ReflectionTypeHelper.GetNotNullableType(objectType);

        mDefaultValue = ReflectionTypeHelper.GetNull(type);

        mHasValue = this.CreateAccessor(Binder.Property, typeof(bool));
        mValue = this.CreateAccessor(Binder.Property, type);
        mGetValueOrDefault = this.CreateAccessor(Binder.Method, type);
        mGetHashCode = this.CreateAccessor(Binder.Method, typeof(int));
        mToString = this.CreateAccessor(Binder.Method, typeof(string));
        mGetType = this.CreateAccessor(Binder.Method, typeof(System.Type));
        mGetValueOrDefaultWithArg = this.CreateAccessor(Binder.Method, type, type);
        mEquals = this.CreateAccessor(Binder.Method, typeof(bool), typeof(object));
        // The two constructor accessors are typed as objectType, while the value-typed accessors
        // use the type from GetNotNullableType.
        mConstructor = this.CreateAccessor(Binder.Constructor, objectType);
        mConstructorWithValue = this.CreateAccessor(Binder.Constructor, objectType, type);
    }

    private CallSiteBase CreateAccessor(Binder kind, System.Type type)
    {
        return new CallSiteBase(this, null, kind, null, type);
    }

    private CallSiteBase CreateAccessor(Binder kind, System.Type type, System.Type argType)
    {
        ArgumentAttribute[] a = new ArgumentAttribute[] { new ArgumentAttribute(argType) };
        return new CallSiteBase(this, null, kind, null, type, a);
    }

    /// <summary>
    /// Zero arguments select mConstructor. One argument selects mConstructorWithValue only if it is
    /// compatible with that accessor's declared argument. Any other count gives null.
    /// </summary>
    internal override CallSiteBase GetAccessorForArgs(ArgumentSpec[] args)
    {
        switch (args.Length)
        {
            case 0:
                return mConstructor;
            case 1:
                return MatchArguments(mConstructorWithValue, args);
            default:
                return null;
        }
    }

    /// <summary>
    /// Two property names are recognised; any other name returns null.
    /// </summary>
    internal override CallSiteBase GetPropertyAccessor(object target, string propertyName)
    {
        if (propertyName == StringTable.Get(1247198738))
            return mHasValue;
        if (propertyName == StringTable.Get(1247146850))
            return mValue;
        return null;
    }

    /// <summary>
    /// The same table entry is checked in both argument counts, so one name maps to
    /// mGetValueOrDefault with no arguments and to mGetValueOrDefaultWithArg with one. Other names
    /// or counts give null.
    /// </summary>
    internal override CallSiteBase GetMemberAccessor(object target, string propertyName, ArgumentSpec[] parameters)
    {
        switch (parameters.Length)
        {
            case 0:
                if (propertyName == StringTable.Get(1247084336))
                    return mGetValueOrDefault;
                if (propertyName == StringTable.Get(1247198723))
                    return mGetHashCode;
                if (propertyName == StringTable.Get(1247198705))
                    return mToString;
                if (propertyName == StringTable.Get(1247198690))
                    return mGetType;
                return null;
            case 1:
                if (propertyName == StringTable.Get(1247084336))
                    return MatchArguments(mGetValueOrDefaultWithArg, parameters);
                if (propertyName == StringTable.Get(1247198684))
                    return MatchArguments(mEquals, parameters);
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Only the first argument is checked; on a mismatch, null is returned instead of the accessor.
    /// </summary>
    private static CallSiteBase MatchArguments(CallSiteBase accessor, ArgumentSpec[] parameters)
    {
        if (!TypeCompatibility.IsCompatible(parameters[0], accessor.GetArguments()[0]))
            return null;
        return accessor;
    }

    /// <summary>
    /// Accessors are compared by reference, so only accessors created by this instance match; an
    /// unknown one throws InvalidOperationException.
    /// </summary>
    internal override object InvokeAccessor(CallSiteBase method, object target, object thisObject)
    {
        // Construction with no arguments yields null, the representation of an absent value.
        if (method == mConstructor)
            return null;
        if (method == mHasValue)
            return thisObject != null;
        // Throws when the value is absent; otherwise the value is the object itself.
        if (method == mValue)
        {
            if (thisObject == null)
                throw new System.InvalidOperationException("Attempted to get a value from a virtualized object.");

            return thisObject;
        }
        if (method == mGetValueOrDefault)
            return thisObject ?? mDefaultValue;
        // An absent value gives hash code 0 and an empty string.
        if (method == mGetHashCode)
            return thisObject != null ? thisObject.GetHashCode() : 0;
        if (method == mToString)
            return thisObject != null ? thisObject.ToString() : string.Empty;
        if (method == mGetType)
            return thisObject.GetType();

        throw new System.InvalidOperationException();
    }

    internal override object InvokeBinaryAccessor(CallSiteBase method, object target, object thisObject, object value)
    {
        // Construction with a value yields that value unchanged. Equality uses object.Equals, so
        // two nulls compare equal.
        if (method == mConstructorWithValue)
            return value;
        if (method == mGetValueOrDefaultWithArg)
            return thisObject ?? value;
        if (method == mEquals)
            return object.Equals(thisObject, value);

        throw new System.InvalidOperationException();
    }
}
