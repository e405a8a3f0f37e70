/// <summary>
/// Abstract base for value converters: subclasses supply the target type, the mode and the read and
/// write members, while this class holds the flags that describe a converter and helpers used
/// around a write. The constructor marks the converter cacheable when it comes from the same
/// assembly as this class, then derives the nullable and sealed flags from the computed mode. The
/// resolve helpers act on a status held in the passed state, finding a replacement converter from a
/// stored key or the value's runtime type. TryWriteConverted can end a write early according to the
/// context's write action.
/// </summary>
internal abstract class ValueConverter2
{
    ConverterMode mode;
    bool nullable;
    bool typeHandled;
    bool sealedMode;
    bool collection;
    bool dictionary;
    bool nullableValue;
    bool readOnly;
    bool emptyElement;
    bool cacheable;
    bool root;
    readonly bool openType;

    System.Reflection.ConstructorInfo constructor;

    public abstract System.Type GetTargetType();

    public abstract bool SupportsType(System.Type type);

    private protected abstract ConverterMode ComputeMode();

    internal abstract object ReadValue(ref ValueReader reader, System.Type type, SerializationContext context);

    internal abstract bool TryReadValue(ref ValueReader reader, System.Type type, SerializationContext context, [CollectionBuilder] ref WriterState state, out object value);

    internal abstract bool TryReadProperty(ref ValueReader reader, System.Type type, SerializationContext context, [CollectionBuilder] ref WriterState state, out object value);

    internal abstract object ReadProperty(ref ValueReader reader, System.Type type, SerializationContext context);

    internal abstract object ReadElement(ref ValueReader reader, System.Type type, SerializationContext context);

    internal abstract object ReadWithInfo(ref ValueReader reader, SchemaContext info, SerializationContext context);

    internal abstract void WriteValue(JsonWriter2 writer, object value, SerializationContext context);

    internal abstract bool TryWriteValue(JsonWriter2 writer, object value, SerializationContext context, ref SerializationState state);

    internal abstract bool TryWriteProperty(JsonWriter2 writer, object value, SerializationContext context, ref SerializationState state);

    internal abstract void WriteProperty(JsonWriter2 writer, object value, SerializationContext context);

    internal abstract void WriteValueWithFlag(JsonWriter2 writer, object value, SerializationContext context, bool flag);

    internal abstract void WriteWithInfo(JsonWriter2 writer, object value, SchemaContext info);

    internal ValueConverter2()
    {
        // Cacheable must be set first because SetMode reads it; a converter from this assembly
        // with mode awgc ends up nullable and sealed, while one from another assembly gets only
        // the sealed flag.
        SetCacheable(this.GetType().Assembly == typeof(ValueConverter2).Assembly);
        this.SetMode(this.ComputeMode());
    }

    internal ConverterMode GetMode()
    {
        return this.mode;
    }

    /// <summary>
    /// The nullable flag needs both mode awgc and the cacheable flag, the sealed flag needs awgc
    /// alone, and any other mode clears both.
    /// </summary>
    internal void SetMode(ConverterMode mode)
    {
        this.SetNullable(mode == ConverterMode.awgc && this.IsCacheable());
        this.SetSealedMode(mode == ConverterMode.awgc);
        this.mode = mode;
    }

    internal virtual bool IsCollectionType()
    {
        return false;
    }

    internal virtual bool IsNullableType()
    {
        return false;
    }

    internal bool IsOptional()
    {
        return this.nullable;
    }

    internal void SetNullable(bool value)
    {
        this.nullable = value;
    }

    internal virtual bool HasDirectWriter()
    {
        return false;
    }

    internal bool IsTypeHandled()
    {
        return this.typeHandled;
    }

    internal void SetTypeHandled(bool value)
    {
        this.typeHandled = value;
    }

    internal bool IsSealedMode()
    {
        return this.sealedMode;
    }

    private protected void SetSealedMode(bool value)
    {
        this.sealedMode = value;
    }

    internal bool IsCollection()
    {
        return this.collection;
    }

    internal void SetCollection(bool value)
    {
        this.collection = value;
    }

    internal virtual void ReadMember(object target, string name, ref ValueReader reader, SerializationContext context, [CollectionBuilder] ref WriterState state)
    {
        throw new System.InvalidOperationException();
    }

    internal virtual DelegateFactories CreateWrapper(SerializationContext context)
    {
        throw new System.InvalidOperationException();
    }

    internal bool IsDictionary()
    {
        return this.dictionary;
    }

    private protected void SetDictionary(bool value)
    {
        this.dictionary = value;
    }

    internal bool IsNullableValue()
    {
        return this.nullableValue;
    }

    private protected void SetNullableValue(bool value)
    {
        this.nullableValue = value;
    }

    internal bool IsReadOnlyValue()
    {
        return this.readOnly;
    }

    private protected void SetReadOnly(bool value)
    {
        this.readOnly = value;
    }

    internal virtual ValueConverter2 GetItemConverter()
    {
        return null;
    }

    internal virtual System.Type GetItemType()
    {
        return null;
    }

    internal virtual System.Type GetValueType()
    {
        return null;
    }

    internal virtual ValueConverter2 GetKeyConverter()
    {
        return null;
    }

    internal bool IsEmptyElement()
    {
        return this.emptyElement;
    }

    internal void SetEmptyElement(bool value)
    {
        this.emptyElement = value;
    }

    internal bool IsCacheable()
    {
        return this.cacheable;
    }

    internal void SetCacheable(bool value)
    {
        this.cacheable = value;
    }

    internal bool IsRoot()
    {
        return this.root;
    }

    internal void SetRoot(bool value)
    {
        this.root = value;
    }

    internal virtual bool HasDynamicWrite()
    {
        return false;
    }

    internal static bool IsDepthExceeded(ref SerializationState state, JsonWriter2 writer)
    {
        // False without a pipe or with a threshold of zero or less; otherwise true once unflushed
        // bytes exceed the threshold minus dmuj, so threshold 1000 and dmuj 100 give true above
        // 900 bytes.
        PipeWriterBase pipe = state.bjoz;
        return pipe != null && state.bjoy > 0 && pipe.GetUnflushedBytes() > state.bjoy - writer.dmuj();
    }

    internal virtual JsonSchema GetContract(SchemaContext context)
    {
        return null;
    }

    internal virtual bool IsOpenType()
    {
        return this.openType;
    }

    internal System.Reflection.ConstructorInfo GetConstructor()
    {
        return this.constructor;
    }

    internal void SetConstructor(System.Reflection.ConstructorInfo value)
    {
        this.constructor = value;
    }

    internal virtual void GetTypeInfo(DelegateFactories factories, SerializationContext context)
    {
    }

    [ResourceKey("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
    [LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
    internal virtual void InitializeJson(DelegateFactories factories, SerializationContext context)
    {
    }

    /// <summary>
    /// Acts on the status in state.bwei: acut looks up the stored key, acux asks the state for the
    /// converter, and acuw or any other status returns null.
    /// </summary>
    internal ValueConverter2 ResolveConverter(DelegateFactories factories, ref WriterState state)
    {
        ValueConverter2 converter = null;
        ResolveStatus status = state.bwei.cpcs;
        switch (status)
        {
            case ResolveStatus.acut:

                DelegateFactories entry;
                // A found entry supplies the converter, and one without a direct writer is
                // reported through epji; a miss switches the status to acuw so later calls on this
                // state skip the lookup.
                if (factories.elbg().TryGetObjectEntry(state.bwep, out entry))
                {
                    converter = state.bwer(entry);
                    if (!converter.HasDirectWriter())
                    {
                        ErrorReporter3.epji(entry.fkqb);
                    }
                }
                else
                {
                    state.bwei.cpcs = ResolveStatus.acuw;
                }

                // The stored key is cleared after the lookup whether or not it matched, so it is
                // used only once.
                state.bwep = null;
                break;
            case ResolveStatus.acux:
                converter = state.bwew();
                break;
            case ResolveStatus.acuw:
                break;
        }

        return converter;
    }

    internal ValueConverter2 ResolveValueConverter(object value, DelegateFactories factories, SerializationContext context, ref SerializationState state)
    {
        ValueConverter2 converter = null;
        ResolveStatus status = state.bjop.ehfj;
        switch (status)
        {
            case ResolveStatus.acut:
                // The value must be non-null here, since its runtime type drives both lookups.
                System.Type valueType = value.GetType();
                // For a type-handling converter whose target type differs from the value's runtime
                // type, the factories and candidate converter are resolved again for the runtime
                // type.
                if (this.IsTypeHandled() && valueType != this.GetTargetType())
                {
                    factories = state.bjop.ehfn(valueType, context);
                    converter = factories.fkqc;
                }

                TypeResolver resolver = factories.elbg();
                DelegateFactories entry;
                object target;
                // A resolver entry for the runtime type overrides the candidate; when it also
                // yields a target object, a converter without a direct writer is reported through
                // epji, and the target and resolver are kept in the state for the write.
                if (resolver != null && resolver.TryGetEntry(valueType, out entry, out target))
                {
                    converter = state.bjop.ehfn(entry);
                    if (target != null)
                    {
                        if (!converter.HasDirectWriter())
                        {
                            ErrorReporter3.epji(entry.fkqb);
                        }

                        state.bjpe = target;
                        state.bjpf = resolver;
                    }
                }

                // With neither lookup producing a converter, the status becomes acuw so later
                // calls on this state return null at once.
                if (converter == null)
                {
                    state.bjop.ehfj = ResolveStatus.acuw;
                }

                break;
            case ResolveStatus.acux:
                converter = state.bjop.ehfr();
                break;
            case ResolveStatus.acuw:
                break;
        }

        return converter;
    }

    /// <summary>
    /// True comes only from bsje succeeding or from writing dmvf for a value the tracker already
    /// holds; every other path, including any other write action, returns false.
    /// </summary>
    internal bool TryWriteConverted(JsonWriter2 writer, object value, SerializationContext context, ValueConverter2 converter, ref SerializationState state)
    {
        WriteAction action = context.awrc;
        switch (action)
        {
            case WriteAction.awqv:
                // The direct-writer check uses the passed converter when there is one and this
                // converter otherwise.
                if ((converter != null ? converter.HasDirectWriter() : this.HasDirectWriter()) && ByteChecker.bsje(value, ref state, writer))
                {
                    return true;
                }

                break;
            case WriteAction.awqw:
                CycleTracker tracker = state.bjpa;
                // A value the tracker already holds gets dmvf instead of its content; a new value
                // is added to the tracker, and ehfm is set when bjpg is positive.
                if (tracker.bldb(value))
                {
                    writer.dmvf();
                    return true;
                }

                tracker.blda(value);
                state.bjop.ehfm = state.bjpg() > 0;
                break;
        }

        return false;
    }
}
