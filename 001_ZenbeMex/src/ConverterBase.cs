/*
 * Base for typed converters that read and write values of T, either as one self-contained token
 * (Value mode, which ComputeMode returns here) or through frames in WriterState and
 * SerializationState that let a read or write stop and resume. ReadGuarded and WriteGuarded are
 * the entry points. They call ReadInternal and WriteCore, which handle null tokens, depth limits,
 * reference handling and polymorphic dispatch before reaching ReadWithContext or WriteWithContext,
 * and those call the abstract ReadValue2 and WriteValue2 by default. Exceptions raised inside are
 * routed to ErrorReporter3 by type before being rethrown.
 */
using System;

internal abstract class ConverterBase<T> : ValueConverter2
{
    /// <summary>
    /// Fallback converter that FindFallbackConverter gets from ConverterRegistry; it is stored on
    /// the first successful lookup and reused afterwards, so the registry is asked again only while
    /// this is null.
    /// </summary>
    private ConverterBase<T> cachedConverter;

    public abstract T ReadValue2(ref ValueReader reader, Type typeToConvert, SerializationContext options);

    public abstract void WriteValue2(JsonWriter2 writer, T value, SerializationContext options);

    /// <summary>
    /// Captured once from typeof(T) and returned by GetTargetType, so the reported type is T even
    /// for derived converters.
    /// </summary>
    private readonly Type targetType = typeof(T);

    protected internal ConverterBase()
    {
        // The empty-element flag is true for value types, e.g. true for int and false for string.
        SetEmptyElement(typeof(T).IsValueType);
        // AllowsNull is virtual and is called from the constructor, so an override runs before the
        // derived constructor body. The base version sets the dictionary flag to true, which makes
        // the IsDictionary branch below run.
        if (AllowsNull())
        {
            SetNullableValue(true);
            SetReadOnly(true);
            return;
        }

        if (IsDictionary())
        {
            // default(T) != null is true only for non-nullable value types, so for int the
            // nullable-value flag is set, while for string or int? it is cleared.
            SetNullableValue(default(T) != null);
            SetReadOnly(false);
        }
    }

    /// <summary>
    /// Returns true when the whole value was read; false means more input is needed and the call
    /// should be repeated with the same state.
    /// </summary>
    internal bool ReadGuarded(ref ValueReader reader, out T value, SerializationContext options, ref WriterState state)
    {
        try
        {
            // On a fresh call for a non-collection converter, when DictionaryHelper.IsNullToken
            // reports false, nothing is read. A value saved by an earlier partial read in
            // Current.ReturnValue is handed back when CanContinue is set, otherwise default(T),
            // and the result depends only on whether the reader holds the final block.
            if (!state.IsResuming() && !IsCollection() && !DictionaryHelper.IsNullToken(ref reader, IsSealedMode()))
            {
                if (state.CanContinue && state.Current.ReturnValue != null)
                {
                    value = (T)state.Current.ReturnValue;
                }
                else
                {
                    value = default(T);
                }

                return reader.IsFinalBlock();
            }

            // requiresCaching is produced by ReadInternal but not used here.
            bool requiresCaching;
            bool success = ReadInternal(ref reader, state.Current.TypeInfo.ClrType, options, ref state, out value, out requiresCaching);
            // A value that is read while the reader is outside any array or object and before the
            // final block is parked in Current.ReturnValue and reported as incomplete. The next
            // call, through the branch above, returns it once more input has arrived.
            if (success && !reader.IsInArray() && !reader.IsInObject() && !reader.IsFinalBlock())
            {
                state.Current.ReturnValue = value;
                success = false;
            }

            return success;
        }
        catch (Exception ex)
        {
            // Each branch passes the exception to ErrorReporter3 only under its own condition.
            // FormatException and InvalidOperationException are passed when their Source equals a
            // fixed table string, TextRangeException when it has no source name, and
            // NotSupportedException unless its message contains a fixed table string; other types
            // are not reported.
            if (ex is ParseException parseException)
            {
                ErrorReporter3.Report(ref state, parseException);
            }
            else if (ex is FormatException)
            {
                if (ex.Source == StringTable.Get(1246177612))
                {
                    ErrorReporter3.Report(ref state, in reader, ex);
                }
            }
            else if (ex is InvalidOperationException)
            {
                if (ex.Source == StringTable.Get(1246177612))
                {
                    ErrorReporter3.Report(ref state, in reader, ex);
                }
            }
            else if (ex is TextRangeException rangeException)
            {
                if (rangeException.GetSourceName() == null)
                {
                    ErrorReporter3.Report(ref state, in reader, rangeException);
                }
            }
            else if (ex is NotSupportedException)
            {
                if (!ex.Message.Contains(StringTable.Get(1246177569)))
                {
                    ErrorReporter3.ReportInvalid(ref state, in reader, ex);
                }
            }

            // throw; rethrows the original exception object with its stack trace whenever the
            // reporter returns.
            throw;
        }
    }

    /// <summary>
    /// Write counterpart of ReadGuarded: it wraps WriteCore and reports failures the same way,
    /// except that ParseException and FormatException have no branch here.
    /// </summary>
    internal bool WriteGuarded(JsonWriter2 writer, in T value, SerializationContext options, ref SerializationState state)
    {
        try
        {
            return WriteCore(writer, in value, options, ref state);
        }
        catch (Exception ex)
        {
            // The path is captured only if it was not captured yet, so outer WriteGuarded calls
            // that the same exception passes through do not capture it again.
            if (!state.IsPathCaptured)
            {
                state.CapturePath();
            }

            if (ex is InvalidOperationException)
            {
                if (ex.Source == StringTable.Get(1246177612))
                {
                    ErrorReporter3.Report(ref state, ex);
                }
            }
            else if (ex is TextRangeException rangeException)
            {
                if (rangeException.GetSourceName() == null)
                {
                    ErrorReporter3.Report(ref state, rangeException);
                }
            }
            else if (ex is NotSupportedException)
            {
                if (!ex.Message.Contains(StringTable.Get(1246177569)))
                {
                    ErrorReporter3.ReportInvalid(ref state, ex);
                }
            }

            throw;
        }
    }

    public override bool SupportsType(Type type)
    {
        // Exact match only: a type derived from T returns false.
        return type == typeof(T);
    }

    private protected override ConverterMode ComputeMode()
    {
        return ConverterMode.Value;
    }

    internal sealed override DelegateFactories CreateWrapper(SerializationContext options)
    {
        return new ElementSource<T>(this, options);
    }

    /// <summary>
    /// The base answer is false, with the side effect of setting the dictionary flag, which the
    /// constructor reads right after calling this.
    /// </summary>
    public virtual bool AllowsNull()
    {
        SetDictionary(true);
        return false;
    }

    /// <summary>
    /// Default one-shot write that always reports completion, so converters that never stop part
    /// way need not override it.
    /// </summary>
    internal virtual bool WriteWithContext(JsonWriter2 writer, T value, SerializationContext options, ref SerializationState state)
    {
        WriteValue2(writer, value, options);
        return true;
    }

    /// <summary>
    /// Default one-shot read that always reports a complete value produced by ReadValue2.
    /// </summary>
    internal virtual bool ReadWithContext(ref ValueReader reader, Type typeToConvert, SerializationContext options, [CollectionBuilder] ref WriterState state, out T value)
    {
        value = ReadValue2(ref reader, typeToConvert, options);
        return true;
    }

    /// <summary>
    /// Reads one value and returns whether it is complete. requiresCaching copies the frame's
    /// RequiresCaching flag only on the framed path and is false on every other path.
    /// </summary>
    internal bool ReadInternal(ref ValueReader reader, Type typeToConvert, SerializationContext options, [CollectionBuilder] ref WriterState state, out T value, out bool requiresCaching)
    {
        // A null token on a fresh read, for a converter without the nullable-value flag, yields
        // default(T) without calling the converter. For a non-nullable value type such as int,
        // ErrorReporter3.ReportNull is called with T first.
        if (reader.GetTokenType() == ValueKind.Null && !IsNullableValue() && !state.IsResuming())
        {
            if (default(T) != null)
            {
                ErrorReporter3.ReportNull(GetTargetType());
            }

            value = default(T);
            requiresCaching = false;
            return true;
        }

        if (GetMode() == ConverterMode.Value)
        {
            // Cacheable converters read with no position check. For the others, the token type,
            // depth and bytes consumed are recorded before the read so that CheckTokenState can
            // verify afterwards where the converter stopped.
            if (IsCacheable())
            {
                // Schema info on a root converter routes the read to ReadReference, which throws
                // InvalidOperationException unless a derived class overrides it.
                if (state.Current.SchemaInfo.HasValue && IsRoot())
                {
                    value = ReadReference(ref reader, state.Current.SchemaInfo.Value, options);
                }
                else
                {
                    value = ReadValue2(ref reader, typeToConvert, options);
                }
            }
            else
            {
                ValueKind tokenType = reader.GetTokenType();
                int depth = reader.GetDepth();
                long bytesConsumed = reader.GetBytesConsumed();
                if (state.Current.SchemaInfo.HasValue && IsRoot())
                {
                    value = ReadReference(ref reader, state.Current.SchemaInfo.Value, options);
                }
                else
                {
                    value = ReadValue2(ref reader, typeToConvert, options);
                }

                CheckTokenState(tokenType, depth, bytesConsumed, true, ref reader);
            }

            requiresCaching = false;
            return true;
        }

        bool isResuming = state.IsResuming();
        // Type-handled converters run without a frame of their own, and the result of
        // ReadWithContext is ignored, so this path always reports a complete value.
        if (IsTypeHandled())
        {
            ReadWithContext(ref reader, typeToConvert, options, ref state, out value);
            requiresCaching = false;
            return true;
        }

        // Member and ReturnValue are read before Push because Push makes Current the new child
        // frame.
        MemberWriter member = state.Current.Member;
        object returnValue = state.Current.ReturnValue;
        state.Push();
        // OriginalDepth is set only on the first entry; on a resumed read the frame keeps the
        // depth recorded when the value began.
        if (!isResuming)
        {
            state.Current.OriginalDepth = reader.GetDepth();
        }

        // The flag is set only when the parent frame holds a value and the member exists but
        // cannot be set.
        if (returnValue != null && member != null && !member.CanSet())
        {
            state.Current.UseExisting = true;
        }

        bool success = ReadWithContext(ref reader, typeToConvert, options, ref state, out value);
        // RequiresCaching must be read before Pop, which makes the parent frame current again.
        requiresCaching = state.Current.RequiresCaching;
        state.Pop(success);

        return success;
    }

    /// <summary>
    /// Skips ReadInternal, so null-token handling, frame pushing and depth bookkeeping are not
    /// applied; TryReadProperty goes through them.
    /// </summary>
    internal sealed override bool TryReadValue(ref ValueReader reader, Type typeToConvert, SerializationContext options, [CollectionBuilder] ref WriterState state, out object result)
    {
        T value;
        bool success = ReadWithContext(ref reader, typeToConvert, options, ref state, out value);
        result = value;
        return success;
    }

    internal sealed override bool TryReadProperty(ref ValueReader reader, Type typeToConvert, SerializationContext options, [CollectionBuilder] ref WriterState state, out object result)
    {
        T value;
        bool requiresCaching;
        bool success = ReadInternal(ref reader, typeToConvert, options, ref state, out value, out requiresCaching);
        result = value;
        return success;
    }

    /// <summary>
    /// ReadValue calls the converter directly, ReadProperty goes through the fallback lookup,
    /// ReadElement adds the bytes-consumed check, and ReadWithInfo uses the schema path.
    /// </summary>
    internal sealed override object ReadValue(ref ValueReader reader, Type typeToConvert, SerializationContext options)
    {
        return ReadValue2(ref reader, typeToConvert, options);
    }

    internal sealed override object ReadProperty(ref ValueReader reader, Type typeToConvert, SerializationContext options)
    {
        return ReadDelegated(ref reader, typeToConvert, options);
    }

    internal sealed override object ReadElement(ref ValueReader reader, Type typeToConvert, SerializationContext options)
    {
        return ReadChecked(ref reader, typeToConvert, options);
    }

    internal sealed override object ReadWithInfo(ref ValueReader reader, SchemaContext info, SerializationContext options)
    {
        return ReadReference(ref reader, info, options);
    }

    /// <summary>
    /// For a non-nullable value type the comparison is always false; WriteCore calls this only when
    /// default(T) is null.
    /// </summary>
    private static bool IsNull(T value)
    {
        return value == null;
    }

    /// <summary>
    /// Writes one value and returns whether it completed; the framed path returns false when the
    /// write did not finish.
    /// </summary>
    internal bool WriteCore(JsonWriter2 writer, in T value, SerializationContext options, ref SerializationState state)
    {
        // Depth is checked before anything is written. For example, with a maximum of 64, a writer
        // already at depth 64 is reported.
        if (writer.GetDepth() >= options.GetMaxDepth())
        {
            ErrorReporter3.ReportDepth(options.GetMaxDepth());
        }

        // Null is written directly for reference and nullable types unless the read-only flag is
        // set; non-nullable value types never take this branch.
        if (default(T) == null && !IsReadOnlyValue() && IsNull(value))
        {
            writer.WriteNull();
            return true;
        }

        if (GetMode() == ConverterMode.Value)
        {
            // In Value mode the writer depth is recorded and compared after the write, so a
            // converter that opens an array or object without closing it is reported by
            // CheckPosition.
            int depth = writer.GetDepth();
            if (state.Current.SchemaInfo.HasValue && IsRoot())
            {
                WriteReference(writer, value, state.Current.SchemaInfo.Value);
            }
            else
            {
                WriteValue2(writer, value, options);
            }

            CheckPosition(depth, writer);
            return true;
        }

        bool isContinuation = state.IsContinuation();
        // Polymorphic and reference handling apply only to non-null values on converters without
        // the empty-element flag, and only until the frame is marked Resolved.
        if (!IsEmptyElement() && value != null && state.Current.Status != ResolveStatus.Resolved)
        {
            DelegateFactories typeInfo = state.GetTypeInfo();
            // A converter for the runtime value is looked up only for type-handled converters or
            // when the type info declares polymorphism.
            ValueConverter2 converter = IsTypeHandled() || typeInfo.GetPolymorphism() != null ? ResolveValueConverter(value, typeInfo, options, ref state) : null;
            // Reference handling runs only on the first call; when TryWriteConverted handles the
            // value, nothing else is written.
            if (!isContinuation && options.ReferenceHandling != ReferenceHandlingMode.None && TryWriteConverted(writer, value, options, converter, ref state))
            {
                return true;
            }

            if (converter != null)
            {
                bool written = converter.TryWriteProperty(writer, value, options, ref state);
                state.Current.MarkComplete(written);
                // A reference pushed for this value is popped only after the write completes, so a
                // resumed write still sees it.
                if (written && state.Current.IsReferencePushed)
                {
                    state.ReferenceResolver.PopReference();
                    state.Current.IsReferencePushed = false;
                }

                return written;
            }
        }

        // Framed write: a child frame is pushed around WriteWithContext and popped with the
        // outcome.
        state.Push();
        bool success = WriteWithContext(writer, value, options, ref state);
        state.Pop(success);
        if (success && state.Current.IsReferencePushed)
        {
            state.ReferenceResolver.PopReference();
            state.Current.IsReferencePushed = false;
        }

        return success;
    }

    /// <summary>
    /// Writes through a ContinuationConverter&lt;T&gt;, found either on this converter or on the
    /// source of a DelegatingMember&lt;T&gt;, and marks the frame polymorphic. Non-cacheable
    /// converters, and any case where no such converter is found, fall back to WriteCore.
    /// </summary>
    internal bool WriteWithState(JsonWriter2 writer, T value, SerializationContext options, ref SerializationState state)
    {
        if (!IsCacheable())
        {
            return WriteCore(writer, in value, options, ref state);
        }

        ContinuationConverter<T> objectConverter = this as ContinuationConverter<T>;
        if (objectConverter == null)
        {
            objectConverter = (this as DelegatingMember<T>)?.GetSource() as ContinuationConverter<T>;
        }

        if (objectConverter == null)
        {
            return WriteCore(writer, in value, options, ref state);
        }

        if (writer.GetDepth() >= options.GetMaxDepth())
        {
            ErrorReporter3.ReportDepth(options.GetMaxDepth());
        }

        bool isContinuation = state.IsContinuation();
        state.Push();
        // As in ReadInternal, OriginalDepth is kept from the first entry, so that CheckPosition on
        // completion compares against the depth where the object started.
        if (!isContinuation)
        {
            state.Current.OriginalDepth = writer.GetDepth();
        }

        state.Current.IsPolymorphic = true;
        // PolymorphicType is taken from the type-info descriptor of the frame just pushed.
        state.Current.PolymorphicType = state.Current.TypeInfo.GetDescriptor().ClrType;
        bool success = objectConverter.TryWriteObject(writer, value, options, ref state);
        if (success)
        {
            CheckPosition(state.Current.OriginalDepth, writer);
        }

        state.Pop(success);
        return success;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public sealed override Type GetTargetType()
    {
        return targetType;
    }

    /// <summary>
    /// After a read that started on StartArray or StartObject, the reader must sit on the matching
    /// end token at the starting depth. For a scalar start with checkBytes set, the byte count must
    /// be unchanged; for example, a number token seen at 120 bytes consumed must still report 120.
    /// With checkBytes false, only type-handled converters, or a Null token on a nullable
    /// converter, pass.
    /// </summary>
    internal void CheckTokenState(ValueKind tokenType, int depth, long bytesConsumed, bool checkBytes, ref ValueReader reader)
    {
        switch (tokenType)
        {
            case ValueKind.StartArray:
                if (reader.GetTokenType() != ValueKind.EndArray)
                {
                    ErrorReporter3.Report(this);
                    return;
                }

                if (depth != reader.GetDepth())
                {
                    ErrorReporter3.Report(this);
                    return;
                }

                break;

            case ValueKind.StartObject:
                if (reader.GetTokenType() != ValueKind.EndObject)
                {
                    ErrorReporter3.Report(this);
                    return;
                }

                if (depth != reader.GetDepth())
                {
                    ErrorReporter3.Report(this);
                    return;
                }

                break;

            // None means no token had been read, so there is nothing to compare.
            case ValueKind.None:
                break;

            default:
                if (checkBytes)
                {
                    if (reader.GetBytesConsumed() != bytesConsumed)
                    {
                        ErrorReporter3.Report(this);
                        return;
                    }
                }
                else if (!IsTypeHandled())
                {
                    if (!IsNullableValue() || tokenType != ValueKind.Null)
                    {
                        ErrorReporter3.Report(this);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Depth before and after must match; for example, a write that starts at depth 2 and leaves an
    /// object open at depth 3 is reported.
    /// </summary>
    internal void CheckPosition(int depth, JsonWriter2 writer)
    {
        if (depth != writer.GetDepth())
        {
            ErrorReporter3.ReportInvalid(this);
        }
    }

    /// <summary>
    /// Hands the read to the fallback converter's ReadChecked; ErrorReporter3 is called with T when
    /// no fallback is found.
    /// </summary>
    public virtual T ReadDelegated(ref ValueReader reader, Type typeToConvert, SerializationContext options)
    {
        ConverterBase<T> fallback = FindFallbackConverter(options);
        if (fallback == null)
        {
            ErrorReporter3.Report(GetTargetType(), this);
        }

        return fallback.ReadChecked(ref reader, typeToConvert, options);
    }

    /// <summary>
    /// Records bytes consumed around ReadDelegated and reports when the delegated read moved the
    /// reader.
    /// </summary>
    internal virtual T ReadChecked(ref ValueReader reader, Type typeToConvert, SerializationContext options)
    {
        long bytesConsumed = reader.GetBytesConsumed();
        T result = ReadDelegated(ref reader, typeToConvert, options);
        if (reader.GetBytesConsumed() != bytesConsumed)
        {
            ErrorReporter3.Report(this);
        }

        return result;
    }

    public virtual void WriteDelegated(JsonWriter2 writer, [DisallowNull] T value, SerializationContext options)
    {
        ConverterBase<T> fallback = FindFallbackConverter(options);
        if (fallback == null)
        {
            ErrorReporter3.Report(GetTargetType(), this);
        }

        fallback.WriteCheckedValue(writer, value, options, false);
    }

    /// <summary>
    /// With isPropertyName, the value is written as a property name through a cast to string, which
    /// throws InvalidCastException for any other T. Otherwise the delegated write must leave the
    /// depth unchanged and the writer on a PropertyName token.
    /// </summary>
    internal virtual void WriteCheckedValue(JsonWriter2 writer, [DisallowNull] T value, SerializationContext options, bool isPropertyName)
    {
        if (value == null)
        {
            ErrorReporter3.Report(StringTable.Get(1247080929));
        }

        if (isPropertyName)
        {
            writer.WritePropertyName((string)(object)value);
            return;
        }

        int depth = writer.GetDepth();
        WriteDelegated(writer, value, options);
        if (depth != writer.GetDepth() || writer.GetTokenType() != ValueKind.PropertyName)
        {
            ErrorReporter3.ReportInvalid(this);
        }
    }

    /// <summary>
    /// A lookup happens only for converters that are not cacheable and only when the options'
    /// resolver is not a ConverterResolverBase; in any other case null is returned and nothing is
    /// cached.
    /// </summary>
    private ConverterBase<T> FindFallbackConverter(SerializationContext options)
    {
        ConverterBase<T> converter = null;
        if (!IsCacheable() && !(options.Resolver is ConverterResolverBase))
        {
            converter = cachedConverter;
            ValueConverter2 found;
            if (converter == null && ConverterRegistry.TryGetConverter(GetTargetType(), out found))
            {
                cachedConverter = converter = (ConverterBase<T>)found;
            }
        }

        return converter;
    }

    /// <summary>
    /// The base class has no schema-based read; derived converters that can be reached with schema
    /// info on a root frame must override it.
    /// </summary>
    internal virtual T ReadReference(ref ValueReader reader, SchemaContext info, SerializationContext options)
    {
        throw new InvalidOperationException();
    }

    internal virtual void WriteReference(JsonWriter2 writer, T value, SchemaContext info)
    {
        throw new InvalidOperationException();
    }
}
