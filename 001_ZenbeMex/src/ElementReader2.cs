/*
 * Generic base converter that reads and writes T0 through Reader2 and ValueWriter. TryReadValue
 * and TryWriteValue are the outer entry points. They call TryReadWithState and WriteWithState, and
 * on failure they pass certain exception kinds to Diagnostics2 before rethrowing. The stateful
 * paths wrap the overridable Core methods in CursorState or WriteState bookkeeping:
 * Advance/Restore on read, ccej/cced on write. By default the Core methods call the abstract
 * ReadValue and WriteValue. ReadValueOf and WriteValueOf instead delegate to a converter found
 * through ConverterCache and cached per instance. The Validate helpers check that the reader or
 * writer ended where expected.
 */
using System;

/// <summary>
/// Represents the logic required to converter object of type T0 
/// to and from JSON. Inherits from the base converter.
/// </summary>
internal abstract class ElementReader2<T0> : JsonConverter
{
    /// <summary>
    /// Creates a new instance of the generic <see cref="ElementReader2{T0}"/> class.  
    /// </summary>
    protected internal ElementReader2()
    {
        // IsCustomDefault is virtual, so a derived override runs here before the derived
        // constructor body. It must not rely on fields that constructor sets.
        acyg(typeof (T0).IsValueType);
        if (IsCustomDefault())
        {
            acyq(true);
            acys(true);
        }
        else
        {
            if (acyn())
            {
                // The flag is true only when T0's default is non-null. For example, int gives
                // true, while string and int? give false.
                acyq(default(T0) != null);
                acys(false);
            }
        }
    }

    public abstract T0 ReadValue(ref Reader2 d, System.Type e, SerializationContext x);

    public abstract void WriteValue(ValueWriter d, T0 e, SerializationContext x);

    internal bool TryReadValue(ref Reader2 d, out T0 e, SerializationContext x, ref CursorState y)
    {
        bool result;
        try
        {
            // If the read succeeds but the reader is in none of the duxz, duym or duyi states, the
            // value is parked in y.current.dfgp and false is returned. When y.isLocked, a later
            // call can pick that parked value up again instead of reading.
            if (y.HasPending() || acyl() || BitArrayUtil.fbvn(ref d, acyj()))
            {
                bool flag;
                result = TryReadWithState(ref d, y.current.dfgq.fkhm, x, ref y, out e, out flag);
                if (result && !d.duxz() && !d.duym() && !d.duyi())
                {
                    y.current.dfgp = e;
                    result = false;
                }
                return result;
            }

            if (y.isLocked)
            {
                var obj = y.current.dfgp;
                if (obj != null)
                {
                    e = (T0) obj;
                    return d.duyi();
                }
            }

            e = default(T0);
            result = d.duyi();
        }
        catch (Exception ex)
        {
            // Only some exception kinds are reported: FormatException and
            // InvalidOperationException only when their Source matches a table string,
            // LayoutException2 only without a file name, and NotSupportedException only when its
            // message lacks a table substring. The bare throw then rethrows the original exception
            // with its stack trace.
            var ex1 = ex as JsonReadException;
            if (ex1 != null)
                Diagnostics2.awnq(ref y, ex1);
            else if (ex is FormatException)
            {
                if (ex.Source == StringTable2.Lookup(-2077879465))
                    Diagnostics2.awnq(ref y, in d, ex);
            }
            else if (ex is InvalidOperationException)
            {
                if (ex.Source == StringTable2.Lookup(-2077879465))
                    Diagnostics2.awnq(ref y, in d, ex);
            }
            else if (ex is LayoutException2 ex2)
            {
                if (ex2.FileName() == null)
                    Diagnostics2.awnq(ref y, in d, ex2);
            }
            else if (ex is NotSupportedException && !ex.Message.Contains(StringTable2.Lookup(-2077879436)))
                Diagnostics2.awnr(ref y, in d, ex);
            throw;
        }

        return result;
    }

    internal bool TryWriteValue(ValueWriter d, in T0 e, SerializationContext x, ref WriteState y)
    {
        try
        {
            return WriteWithState(d, in e, x, ref y);
        }
        catch (Exception ex)
        {
            // ccel runs before reporting, and only while ccdz is false. There is no
            // FormatException branch on the write side.
            if (!y.ccdz)
                y.ccel();
            if (ex is InvalidOperationException)
            {
                if (ex.Source == StringTable2.Lookup(-2077879465))
                    Diagnostics2.awnq(ref y, ex);
            }
            else if (ex is LayoutException2 ex2)
            {
                if (ex2.FileName() == null)
                    Diagnostics2.awnq(ref y, ex2);
            }
            else if (ex is NotSupportedException && !ex.Message.Contains(StringTable2.Lookup(-2077879436)))
                Diagnostics2.awnr(ref y, ex);
            throw;
        }
    }

    public override bool CanConvert(Type d)
    {
        // Exact type equality, so a derived type or a Nullable wrapper of T0 does not match.
        return d == typeof (T0);
    }

    private protected override NodeKindEnum GetConverterKind()
    {
        // This is the same kind value that TryReadWithState and WriteWithState compare acyb()
        // against to choose their simple path.
        return NodeKindEnum.StringTypeInfo;
    }

    internal sealed override CallState CreateConverterNode(SerializationContext d)
    {
        return new ListSource<T0>(this, d);
    }

    /// <summary>
    /// When overridden in a derived class, indicates whether 
    /// the specific converter is intended to directly handle null values.
    /// </summary>
    public virtual bool IsCustomDefault()
    {
        // The base version records acyo(true) and answers false, which sends the constructor into
        // its else branch.
        acyo(true);
        return false;
    }

    /// <param name="d">The <see cref="ValueWriter"/> writer.</param>
    /// <param name="e">The value to convert to JSON.</param>
    /// <param name="x">
    /// The <see cref="SerializationContext"/> being used.
    /// </param>
    internal virtual bool TryWriteValueCore(ValueWriter d, T0 e, SerializationContext x, ref WriteState y)
    {
        // Reports success as true unconditionally. WriteWithState passes this result on and also
        // hands it to y.cced.
        WriteValue(d, e, x);
        return true;
    }

    /// <param name="d">The <see cref="Reader2"/> reader</param>
    /// <param name="e">The type of the object being read.</param>
    /// <param name="x">
    /// The <see cref="SerializationContext"/> being used.
    /// </param>
    internal virtual bool TryReadValueCore(ref Reader2 d, System.Type e, SerializationContext x, [Argument] ref CursorState y, out T0 @as)
    {
        @as = ReadValue(ref d, e, x);
        return true;
    }

    internal bool TryReadWithState(ref Reader2 d, System.Type e, SerializationContext x, [Argument] ref CursorState y, out T0 @as, out bool by)
    {
        // A null token short-circuits unless acyp() is set or a resumed read is pending. For T0 =
        // int this calls Diagnostics2.awnt; for string it yields null and true.
        if (d.duyf() == ValueKind2.Null && !acyp() && !y.HasPending())
        {
            if (default(T0) != null)
                Diagnostics2.awnt(TargetType());
            @as = default(T0);
            by = false;
            return true;
        }

        if (acyb() == NodeKindEnum.StringTypeInfo)
        {
            // With acyw() the value is read with no position check. Otherwise the token type,
            // depth and bytes consumed are captured first so ValidateToken can compare them after
            // the read.
            if (acyw())
            {
                // The base ReadWithTypeInfo throws InvalidOperationException, so this branch works
                // only where a derived class overrides it.
                if (y.current.dfha.HasValue && acyy())
                    @as = ReadWithTypeInfo(ref d, y.current.dfha.Value, x);
                else
                    @as = ReadValue(ref d, e, x);
            }
            else
            {
                var tokenType = d.duyf();
                var currentDepth = d.duyd();
                var bytesConsumed = d.duyb();
                if (y.current.dfha.HasValue && acyy())
                    @as = ReadWithTypeInfo(ref d, y.current.dfha.Value, x);
                else
                    @as = ReadValue(ref d, e, x);
                ValidateToken(tokenType, currentDepth, bytesConsumed, true, ref d);
            }

            by = false;
            return true;
        }

        // Whether a resume was pending is captured before Advance. When acyi() is set, the frame
        // is neither advanced nor restored.
        var flag = y.HasPending();
        if (acyi())
        {
            TryReadValueCore(ref d, e, x, ref y, out @as);
            by = false;
            return true;
        }

        var binding = y.current.dfgi;
        var existing = y.current.dfgp;
        y.Advance();
        // Only a fresh read records the reader depth at entry in dfgo. A resumed read keeps the
        // value stored earlier.
        if (!flag)
            y.current.dfgo = d.duyd();
        if (existing != null && binding != null && !binding.fbuc())
            y.current.dfhc = true;
        var result = TryReadValueCore(ref d, e, x, ref y, out @as);
        by = y.current.dfhd;
        y.Restore(result);
        return result;
    }

    internal sealed override bool TryReadObject(
        ref Reader2 d,
        System.Type e,
        SerializationContext x,
        [Argument] ref CursorState y,
        out object @as)
    {
        T0 by;
        // Unlike TryReadBoxed, this calls the Core method directly, skipping the null
        // short-circuit and frame handling in TryReadWithState.
        var result = TryReadValueCore(ref d, e, x, ref y, out by);
        @as = by;
        return result;
    }

    internal sealed override bool TryReadBoxed(ref Reader2 d, System.Type e, SerializationContext x, [Argument] ref CursorState y, out object @as)
    {
        T0 by;
        bool flag;
        var result = TryReadWithState(ref d, e, x, ref y, out by, out flag);
        @as = by;
        return result;
    }

    /// <summary>
    /// These overrides adapt the typed methods to the non-generic base by boxing their T0 results.
    /// </summary>
    internal sealed override object ReadObject(ref Reader2 d, System.Type e, SerializationContext x)
    {
        return ReadValue(ref d, e, x);
    }

    internal sealed override object ReadBoxedValue(ref Reader2 d, System.Type e, SerializationContext x)
    {
        return ReadValueOf(ref d, e, x);
    }

    internal sealed override object ReadWithFallback(ref Reader2 d, System.Type e, SerializationContext x)
    {
        return ReadWithBoundsCheck(ref d, e, x);
    }

    internal sealed override object ReadByTypeInfo(ref Reader2 d, SchemaContext e, SerializationContext x)
    {
        return ReadWithTypeInfo(ref d, e, x);
    }

    private static bool IsNull(T0 d)
    {
        // The cast to object lets an unconstrained T0 be compared with null. A boxed value type is
        // never null.
        return (object) d == null;
    }

    internal bool WriteWithState(ValueWriter d, in T0 e, SerializationContext x, ref WriteState y)
    {
        // Reports through awnx once the writer's enjj() value reaches the context limit casq().
        if (d.enjj() >= x.casq())
            Diagnostics2.awnx(x.casq());
        // Null is written directly through enjz() when T0 accepts null and acyr() is not set.
        if (default(T0) == null && !acyr() && IsNull(e))
        {
            d.enjz();
            return true;
        }

        if (acyb() == NodeKindEnum.StringTypeInfo)
        {
            // The enjj() value is recorded before writing and must be the same afterwards; see
            // ValidateEndPosition.
            var num = d.enjj();
            if (y.ccdm.cvsm.HasValue && acyy())
                WriteWithTypeInfo(d, e, y.ccdm.cvsm.Value);
            else
                WriteValue(d, e, x);
            ValidateEndPosition(num, d);
            return true;
        }

        var flag = y.ccef();
        JsonConverter converter = null;
        // For a value-type T0, e != null is always true, so only acyv() and the SkipChecks mode
        // gate this block.
        if (!acyv() && e != null && y.ccdm.cvsk != BindingMode.SkipChecks)
        {
            var state = y.ccei();
            if (acyi() || state.drig() != null)
                converter = acyc(e, state, x, ref y);
            // A fresh write with a nonzero carm can finish early when the acyc overload taking the
            // writer returns true.
            if (!flag && x.carm != 0 && acyc(d, e, x, converter, ref y))
                return true;
            if (converter != null)
            {
                var written = converter.zvc(d, e, x, ref y);
                y.ccdm.cvso(written);
                // After a successful write, a pending cvsn triggers ccdx.bxhw() once and is then
                // cleared. The same happens after the Core write below.
                if (written && y.ccdm.cvsn)
                {
                    y.ccdx.bxhw();
                    y.ccdm.cvsn = false;
                }

                return written;
            }
        }

        y.ccej();
        var result = TryWriteValueCore(d, e, x, ref y);
        y.cced(result);
        if (result && y.ccdm.cvsn)
        {
            y.ccdx.bxhw();
            y.ccdm.cvsn = false;
        }

        return result;
    }

    internal bool WriteTracked(ValueWriter d, T0 e, SerializationContext x, ref WriteState y)
    {
        if (!acyw())
            return WriteWithState(d, in e, x, ref y);
        // Takes the fast path only for a ConverterBase2, found either directly or as the inner
        // converter of a ForwardingSource. Anything else falls back to WriteWithState.
        var converter = this as ConverterBase2<T0> ?? (this as ForwardingSource<T0>)?.Inner() as ConverterBase2<T0>;
        if (converter == null)
            return WriteWithState(d, in e, x, ref y);
        if (d.enjj() >= x.casq())
            Diagnostics2.awnx(x.casq());
        var flag = y.ccef();
        y.ccej();
        // On a resumed write cvsd keeps its earlier value, so the end check compares against where
        // the first attempt started.
        if (!flag)
            y.ccdm.cvsd = d.enjj();
        y.ccdm.cvsb = true;
        y.ccdm.cvsa = y.ccdm.cvsc.drin().fkho;
        var written = converter.Convert(d, e, x, ref y);
        if (written) ValidateEndPosition(y.ccdm.cvsd, d);
        y.cced(written);
        return written;
    }

    public sealed override System.Type TargetType()
    {
        return typeof (T0);
    }

    /// <summary>
    /// Verifies the JSON starts and ends with the matching object tokens
    /// </summary>
    internal void ValidateToken(ValueKind2 d, int e, long x, bool y, ref Reader2 @as)
    {
        // An array or object must end on its matching end token at the starting depth. For
        // example, StartObject at depth 2 must finish on EndObject at depth 2. With y set, a
        // scalar read must leave bytes consumed unchanged, which is how TryReadWithState calls it.
        switch (d)
        {
            case ValueKind2.StartArray:
                if (@as.duyf() != ValueKind2.EndArray)
                {
                    Diagnostics2.awnq(this);
                }
                else if (e != @as.duyd())
                {
                    Diagnostics2.awnq(this);
                }

                break;
            case ValueKind2.StartObject:
                if (@as.duyf() != ValueKind2.EndObject)
                {
                    Diagnostics2.awnq(this);
                }
                else if (e != @as.duyd())
                {
                    Diagnostics2.awnq(this);
                }

                break;
            case ValueKind2.None:
                break;
            default:
                if (y)
                {
                    if (@as.duyb() != x)
                        Diagnostics2.awnq(this);
                }
                else if (!acyi() && (!acyp() || d != ValueKind2.Null))
                {
                    Diagnostics2.awnq(this);
                }

                break;
        }
    }

    internal void ValidateEndPosition(int d, ValueWriter e)
    {
        // Reports through awnr when enjj() moved during the write, for example 3 before and 4
        // after.
        if (d != e.enjj())
            Diagnostics2.awnr(this);
    }

    public virtual T0 ReadValueOf(ref Reader2 d, System.Type e, SerializationContext x)
    {
        // ReadValueOf and ReadWithBoundsCheck call each other across instances: this converter's
        // ReadValueOf asks the cached converter's ReadWithBoundsCheck, which calls that
        // converter's ReadValueOf.
        var converter = GetDefaultConverter(x);
        if (converter == null)
            Diagnostics2.awnq(TargetType(), this);
        return converter.ReadWithBoundsCheck(ref d, e, x);
    }

    internal virtual T0 ReadWithBoundsCheck(ref Reader2 d, System.Type e, SerializationContext x)
    {
        var bytesConsumed = d.duyb();
        var num = ReadValueOf(ref d, e, x);
        // The nested read must not consume bytes. For example, duyb() at 120 before and 125 after
        // triggers awnq.
        if (d.duyb() != bytesConsumed)
            Diagnostics2.awnq(this);
        return num;
    }

    public virtual void WriteValueOf(ValueWriter d, [tmq] T0 e, SerializationContext x)
    {
        var converter = GetDefaultConverter(x);
        if (converter == null)
            Diagnostics2.awnq(TargetType(), this);
        converter.WriteWithPropertyName(d, e, x, false);
    }

    internal virtual void WriteWithPropertyName(ValueWriter d, [tmq] T0 e, SerializationContext x, bool y)
    {
        if ((object) e == null)
            Diagnostics2.awnq(StringTable2.Lookup(-2076847359));
        // With y set, the value is written with enjn through a cast to string, so this works only
        // when T0 is string at runtime; any other type throws InvalidCastException.
        if (y)
        {
            d.enjn((string) (object) e);
        }
        else
        {
            var num = d.enjj();
            WriteValueOf(d, e, x);
            // The nested write must leave enjj() unchanged and end on a PropertyName token.
            if (num != d.enjj() || d.enji() != ValueKind2.PropertyName)
                Diagnostics2.awnr(this);
        }
    }

    private ElementReader2<T0> GetDefaultConverter(SerializationContext d)
    {
        ElementReader2<T0> e = null;
        // No lookup happens when acyw() is set or the context's fjvm is a SettingsBase. Otherwise
        // the first converter ConverterCache returns is cast to ElementReader2<T0> and stored for
        // later calls.
        if (!acyw() && !(d.fjvm is SettingsBase))
        {
            e = defaultConverter;
            if (e == null && ConverterCache.czbb(TargetType(), out JsonConverter converter))
                defaultConverter = e = (ElementReader2<T0>) converter;
        }

        return e;
    }

    internal virtual T0 ReadWithTypeInfo(ref Reader2 d, SchemaContext e, SerializationContext x)
    {
        throw new InvalidOperationException();
    }

    internal virtual void WriteWithTypeInfo(ValueWriter d, T0 e, SchemaContext x)
    {
        throw new InvalidOperationException();
    }

    #region Fields

    ///<summary>
    /// The type to convert.
    ///</summary>
    private readonly System.Type type = typeof (T0);

    /// <summary>
    /// Filled lazily by GetDefaultConverter and reused by ReadValueOf and WriteValueOf.
    /// </summary>
    private ElementReader2<T0> defaultConverter;

    #endregion
}
