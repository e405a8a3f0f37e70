/*
 * Holds per-type serialization metadata. The constructor records the given type, normalizes it,
 * unwraps Nullable<T> into ActualType, and derives flags from that type; SetTargetType recomputes
 * the target-dependent flags. The callback lists are created on first access through their
 * getters, and the Invoke methods run them in list order; before any getter is called, invoking
 * does nothing. Each binder wraps one MethodInfo as a callback delegate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

internal abstract partial class TypeMetadata
{
    
    /// <summary>
    /// Set from the normalized type's AllowsNull check in the constructor.
    /// </summary>
    internal bool IsNullable;
    
    internal bool IsPrimitive;
    
    internal bool IsSpecial;
    
    /// <summary>
    /// The type with any Nullable&lt;T&gt; wrapper removed; for example, int? gives int.
    /// </summary>
    internal Type ActualType;
    
    /// <summary>
    /// Starts as None in the constructor.
    /// </summary>
    internal StorageKind Converter;
    
    internal PixelKind Provider;
    
    internal bool IsIgnored;
    
    internal bool IsEnumerable;
    
    internal bool IsComplex;
    
    private List<SerializationCallback> onDeserializing;
    
    private List<SerializationCallback> onDeserialized;
    
    private List<SerializationCallback> onSerializing;
    
    private List<SerializationCallback> onSerialized;
    
    private List<SerializationCallbackWithContext> contextCallbacks;
    
    private Type targetType;
    
    /// <summary>
    /// The type exactly as passed in, before normalization.
    /// </summary>
    private readonly Type originalType;
    
    /// <summary>
    /// Three states: null means unset; true and false are set through SetNullableFlag.
    /// </summary>
    private bool? nullableFlag;
    
    private JsonConverterBase readConverter;
    
    private JsonConverterBase writeConverter;
    
    /// <summary>
    /// Null until assigned through ObjectFactory.
    /// </summary>
    private Supplier<object> objectFactory;
    
    private bool flagged;
    
    internal TypeMetadata(Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109224432));
        originalType = type;
        type = NullableHelper.Normalize(type);
        IsNullable = NullableHelper.AllowsNull(type);
        // Only a type that both allows null and is a nullable value type is unwrapped; reference
        // types are kept as they are.
        ActualType = IsNullable && NullableHelper.IsNullableValueType(type) ? Nullable.GetUnderlyingType(type) : type;
        // The target type starts as ActualType, so its flags are valid until SetTargetType is
        // called again.
        SetTargetType(ActualType);
        IsPrimitive = NumericHelper.IsPrimitiveType(ActualType);
        IsSpecial = TypeReflectionExtensions.IsEnumType(ActualType);
        Converter = StorageKind.None;
    }
    
    public Type GetOriginalType()
    {
        return originalType;
    }
    
    public Type GetTargetType()
    {
        return targetType;
    }
    
    public void SetTargetType(Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109497878));
        targetType = type;
        // IsEnumerable comes from the sealed-type check on the target type.
        IsEnumerable = TypeReflectionExtensions.IsSealedType(targetType);
        // True only when the target is neither an interface nor abstract.
        IsComplex = !TypeReflectionExtensions.IsInterfaceType(targetType) && !TypeReflectionExtensions.IsAbstractType(targetType);
    }
    
    public bool? GetNullableFlag()
    {
        return nullableFlag;
    }
    
    public void SetNullableFlag(bool? value)
    {
        nullableFlag = value;
    }
    
    public JsonConverterBase ReadConverter
    {
        get
        {
            return readConverter;
        }
        set
        {
            readConverter = value;
        }
    }
    
    public JsonConverterBase WriteConverter
    {
        get
        {
            return writeConverter;
        }
        // Only the getter is public; assignment is internal, unlike ReadConverter.
        internal set
        {
            writeConverter = value;
        }
    }
    
    public IList<SerializationCallback> GetOnDeserializing()
    {
        if (onDeserializing == null)
        {
            // The list is created on first call. The same list is returned each time, so adding to
            // it registers a callback.
            onDeserializing = new List<SerializationCallback>();
        }
        return onDeserializing;
    }
    
    public IList<SerializationCallback> GetOnDeserialized()
    {
        if (onDeserialized == null)
        {
            onDeserialized = new List<SerializationCallback>();
        }
        return onDeserialized;
    }
    
    public IList<SerializationCallback> GetOnSerializing()
    {
        if (onSerializing == null)
        {
            onSerializing = new List<SerializationCallback>();
        }
        return onSerializing;
    }
    
    public IList<SerializationCallback> GetOnSerialized()
    {
        if (onSerialized == null)
        {
            onSerialized = new List<SerializationCallback>();
        }
        return onSerialized;
    }
    
    public IList<SerializationCallbackWithContext> GetContextCallbacks()
    {
        if (contextCallbacks == null)
        {
            contextCallbacks = new List<SerializationCallbackWithContext>();
        }
        return contextCallbacks;
    }
    
    public Supplier<object> ObjectFactory
    {
        get
        {
            return objectFactory;
        }
        set
        {
            objectFactory = value;
        }
    }
    
    public bool GetFlagged()
    {
        return flagged;
    }
    
    public void SetFlagged(bool value)
    {
        flagged = value;
    }
    
    internal void InvokeOnSerialized(object target, StreamingContext context)
    {
        // The list is null until GetOnSerialized is called, and then there is nothing to run.
        if (onSerialized != null)
        {
            foreach (SerializationCallback callback in onSerialized)
            {
                callback.Invoke(target, context);
            }
        }
    }
    
    internal void InvokeOnSerializing(object target, StreamingContext context)
    {
        if (onSerializing != null)
        {
            foreach (SerializationCallback callback in onSerializing)
            {
                callback.Invoke(target, context);
            }
        }
    }
    
    internal void InvokeOnDeserialized(object target, StreamingContext context)
    {
        if (onDeserialized != null)
        {
            foreach (SerializationCallback callback in onDeserialized)
            {
                callback.Invoke(target, context);
            }
        }
    }
    
    internal void InvokeOnDeserializing(object target, StreamingContext context)
    {
        if (onDeserializing != null)
        {
            foreach (SerializationCallback callback in onDeserializing)
            {
                callback.Invoke(target, context);
            }
        }
    }
    
    internal void InvokeWithContext(object target, StreamingContext context, OperationResult result)
    {
        // Context callbacks also receive the OperationResult.
        if (contextCallbacks != null)
        {
            foreach (SerializationCallbackWithContext callback in contextCallbacks)
            {
                callback.Invoke(target, context, result);
            }
        }
    }
    
    internal static SerializationCallback CreateCallback(MethodInfo method)
    {
        // Each callback gets its own binder holding the method; the delegate is bound to that
        // binder's Invoke.
        return new SerializationCallback(new CallbackBinder() { Method = method }.Invoke);
    }
    
    internal static SerializationCallbackWithContext CreateContextCallback(MethodInfo method)
    {
        return new SerializationCallbackWithContext(new ContextCallbackBinder() { Method = method }.Invoke);
    }
    
    private sealed partial class CallbackBinder
    {
        /// <summary>
        /// Set by CreateCallback before the delegate is created.
        /// </summary>
        public MethodInfo Method;
    }
    
    private sealed partial class ContextCallbackBinder
    {
        /// <summary>
        /// Set by CreateContextCallback before the delegate is created.
        /// </summary>
        public MethodInfo Method;
    }
}
