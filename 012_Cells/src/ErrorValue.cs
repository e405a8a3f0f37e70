/*
 * Represents error values as a fixed set of shared singleton instances, one per error, each
 * supplying its text, byte code, index and category through abstract members. FromCode, FromIndex
 * and both Parse overloads map a stored byte, a zero-based position or typed text back to those
 * same instances, returning null for anything unrecognised, so callers can compare errors by
 * reference. As a cell value an error reports kind 28 and the Error flag, displays and formats as
 * its text, and sorts equal to any other fault. As a formula element it emits a two-byte token, 28
 * then its code, and returns itself from ConvertTo, Rebind, Simplify and ParseSimple.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal abstract partial class ErrorValue : Calculator, Expression2, IEvaluable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue DivByZero = new ErrorValue.DivByZeroError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue NotAvailable = new ErrorValue.NotAvailableError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue NameUnknown = new ErrorValue.NameError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue Null = new ErrorValue.NullError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue NumberInvalid = new ErrorValue.NumError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue InvalidReference = new ErrorValue.RefError();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ErrorValue InvalidValue = new ErrorValue.ValueError();

    /// <summary>
    /// Maps a stored error byte to its shared instance, for example 7 gives DivByZero and 42 gives
    /// NotAvailable; any byte other than the seven listed returns null, so callers must check the
    /// result.
    /// </summary>
    internal static ErrorValue FromCode(byte a) {
        switch (a)
        {
        case 0:
        {
            return Null;
        }
        case 7:
        {
            return DivByZero;
        }
        case 15:
        {
            return InvalidValue;
        }
        case 42:
        {
            return NotAvailable;
        }
        case 29:
        {
            return NameUnknown;
        }
        case 36:
        {
            return NumberInvalid;
        }
        case 23:
        {
            return InvalidReference;
        }
        }
        return null;
    }

    /// <summary>
    /// Maps a zero-based position from 0 to 6 to an instance in a different order from the byte
    /// codes: position 3 gives Null, while in FromCode byte 0 gives Null. Negative or larger
    /// positions return null.
    /// </summary>
    internal static ErrorValue FromIndex(int a) {
        switch (a)
        {
        case 0:
        {
            return DivByZero;
        }
        case 1:
        {
            return NotAvailable;
        }
        case 2:
        {
            return NameUnknown;
        }
        case 3:
        {
            return Null;
        }
        case 4:
        {
            return NumberInvalid;
        }
        case 5:
        {
            return InvalidReference;
        }
        case 6:
        {
            return InvalidValue;
        }
        }
        return null;
    }

    /// <summary>
    /// Recognises error text in a[b..b+c), choosing candidates by the length c and then checking
    /// characters. Letters are compared case-insensitively by OR-ing with 32, which lowers ASCII
    /// capitals, while '#', '/', '!', '?' and '0' must match exactly. Indexes up to b+c-1 are read
    /// without bounds checks, so the caller must keep that range inside the array.
    /// </summary>
    internal static ErrorValue Parse(char[] a, int b, int c) {
        switch (c)
        {
        case 0:
        {
            return null;
        }
        case 4:
        {
            // Length 4 fits only #N/A; on a mismatch the break falls through to the final null.
            if (a[b] == '#' && a[2 + b] == '/' && (a[1 + b] | 32) == 'n' && (a[3 + b] | 32) == 'a')
            {
                return NotAvailable;
            }
            break;
        }
        case 5:
        {
            if (a[b] != '#' || a[4 + b] != '!')
            {
                return null;
            }
            // Both five-character errors begin with '#' and end with '!', so the second character
            // alone chooses between #NUM! and #REF!.
            if ((a[1 + b] | 32) == 'n')
            {
                if ((a[2 + b] | 32) != 'u' || (a[3 + b] | 32) != 'm')
                {
                    return null;
                }
                return NumberInvalid;
            }
            if ((a[1 + b] | 32) != 'r' || (a[2 + b] | 32) != 'e' || (a[3 + b] | 32) != 'f')
            {
                return null;
            }
            return InvalidReference;
        }
        case 6:
        {
            if (a[b] != '#')
            {
                return null;
            }
            // The last character separates #NAME? ('?') from #NULL! ('!').
            if (a[5 + b] == '?')
            {
                if ((a[1 + b] | 32) != 'n' || (a[2 + b] | 32) != 'a' || (a[3 + b] | 32) != 'm' || (a[4 + b] | 32) != 'e')
                {
                    return null;
                }
                return NameUnknown;
            }
            if (a[5 + b] != '!' || (a[1 + b] | 32) != 'n' || (a[2 + b] | 32) != 'u' || (a[3 + b] | 32) != 'l' || (a[4 + b] | 32) != 'l')
            {
                return null;
            }
            return Null;
        }
        case 7:
        {
            if (a[b] != '#' || a[6 + b] != '!')
            {
                return null;
            }
            // A '0' in the sixth position can only mean #DIV/0!; otherwise the text must spell
            // #VALUE!, so "#value!" matches because each letter is lowered before it is compared.
            if (a[5 + b] == '0')
            {
                if (a[4 + b] == '/' && (a[1 + b] | 32) == 'd' && (a[2 + b] | 32) == 'i' && (a[3 + b] | 32) == 'v')
                {
                    return DivByZero;
                }
                return null;
            }
            if ((a[1 + b] | 32) == 'v' && (a[2 + b] | 32) == 'a' && (a[3 + b] | 32) == 'l' && (a[4 + b] | 32) == 'u' && (a[5 + b] | 32) == 'e')
            {
                return InvalidValue;
            }
            return null;
        }
        // Lengths 1 to 3 are too short for any error text and, like any length above 7, yield
        // null.
        case 1:
        case 2:
        case 3:
        {
            break;
        }
        }
        return null;
    }

    /// <summary>
    /// Uses the same length-driven matching as the char-array overload, but over the whole string;
    /// a null string throws on a.Length instead of returning null.
    /// </summary>
    internal static ErrorValue Parse(string a) {
        switch (a.Length)
        {
        case 0:
        {
            return null;
        }
        case 4:
        {
            if (a[0] == '#' && a[2] == '/' && (a[1] | 32) == 'n' && (a[3] | 32) == 'a')
            {
                return NotAvailable;
            }
            break;
        }
        case 5:
        {
            if (a[0] != '#' || a[4] != '!')
            {
                return null;
            }
            if ((a[1] | 32) == 'n')
            {
                if ((a[2] | 32) != 'u' || (a[3] | 32) != 'm')
                {
                    return null;
                }
                return NumberInvalid;
            }
            if ((a[1] | 32) != 'r' || (a[2] | 32) != 'e' || (a[3] | 32) != 'f')
            {
                return null;
            }
            return InvalidReference;
        }
        case 6:
        {
            if (a[0] != '#')
            {
                return null;
            }
            if (a[5] == '?')
            {
                if ((a[1] | 32) != 'n' || (a[2] | 32) != 'a' || (a[3] | 32) != 'm' || (a[4] | 32) != 'e')
                {
                    return null;
                }
                return NameUnknown;
            }
            if (a[5] != '!' || (a[1] | 32) != 'n' || (a[2] | 32) != 'u' || (a[3] | 32) != 'l' || (a[4] | 32) != 'l')
            {
                return null;
            }
            return Null;
        }
        case 7:
        {
            if (a[0] != '#' || a[6] != '!')
            {
                return null;
            }
            if (a[5] == '0')
            {
                if (a[4] == '/' && (a[1] | 32) == 'd' && (a[2] | 32) == 'i' && (a[3] | 32) == 'v')
                {
                    return DivByZero;
                }
                return null;
            }
            if ((a[1] | 32) == 'v' && (a[2] | 32) == 'a' && (a[3] | 32) == 'l' && (a[4] | 32) == 'u' && (a[5] | 32) == 'e')
            {
                return InvalidValue;
            }
            return null;
        }
        case 1:
        case 2:
        case 3:
        {
            break;
        }
        }
        return null;
    }

    /// <summary>
    /// Uses the same seven byte codes as FromCode but returns pooled text; an unlisted byte gives
    /// null.
    /// </summary>
    internal static string FormatCode(byte a) {
        switch (a)
        {
        case 0:
        {
            return StringPool.Lookup(-187722294);
        }
        case 7:
        {
            return StringPool.Lookup(-187722255);
        }
        case 15:
        {
            return StringPool.Lookup(-187750722);
        }
        case 42:
        {
            return StringPool.Lookup(-187720498);
        }
        case 29:
        {
            return StringPool.Lookup(-187722297);
        }
        case 36:
        {
            return StringPool.Lookup(-187722279);
        }
        case 23:
        {
            return StringPool.Lookup(-187722323);
        }
        }
        return null;
    }

    [SpecialName]
    public override byte ValueKind() {
        return 28;
    }

    [SpecialName]
    public override CellFlags ValueType() {
        return CellFlags.Error;
    }

    [SpecialName]
    public override ValueKind4 ErrorKind() {
        return ValueKind4.Error;
    }

    [SpecialName]
    public override bool IsFault() {
        return true;
    }

    /// <summary>
    /// Boxes the subclass's byte code through ValueConverter, so the boxed value is the code, not
    /// the text.
    /// </summary>
    [SpecialName]
    public override object GetBoxedCode() {
        ErrorValue a = this;
        object b = ValueConverter.ByteToObject(a.Code());
        return b;
    }

    public override object ToDisplay(EvalContext a) {
        ErrorValue b = this;
        string c = b.Text();
        return c;
    }

    public override Expression2 ConvertTo(EvalContext2 a) {
        return this;
    }

    /// <summary>
    /// An error has no numeric or boolean form here; both conversions return null, and callers must
    /// handle that.
    /// </summary>
    public override NumberValue Resolve(EvalContext a, ArgFlags b) {
        return null;
    }

    public override BoolValue Locate(EvalContext a) {
        return null;
    }

    /// <summary>
    /// Compares by reference. Instances from FromCode, FromIndex and Parse are the shared static
    /// fields, so two cells holding the same error compare equal.
    /// </summary>
    public override bool IsSameAs(Cell2 a) {
        Cell2 b = a;
        ErrorValue c = this;
        bool d = (object)b == (object)c;
        return d;
    }

    /// <summary>
    /// With options, the text passes through FormatText first; without options, the raw Text() is
    /// appended unchanged.
    /// </summary>
    public override void AppendTo(System.Text.StringBuilder a, FormatOptions2 b) {
        System.Text.StringBuilder c = a;
        string d;
        if (b != null)
        {
            FormatOptions2 f = b;
            d = f.FormatText(Text());
        }
        else
        {
            d = Text();
        }
        c.Append(d);
    }

    public override string Format(FormatOptions2 a) {
        if (a != null)
        {
            FormatOptions2 b = a;
            string c = b.FormatText(Text());
            return c;
        }
        return Text();
    }

    /// <summary>
    /// Returns 0 for itself or for any value whose IsFault is true, so all errors sort as equal.
    /// For a non-fault value, the result is 4 minus that value's ErrorKind taken as an integer. The
    /// argument must be a non-null Cell2, or the cast or the IsFault call throws.
    /// </summary>
    public override int CompareTo(object a) {
        if (a == (object)this)
        {
            return 0;
        }
        Cell2 c = (Cell2)a;
        if (c.IsFault())
        {
            return 0;
        }
        return 4 - (int)c.ErrorKind();
    }

    [SpecialName]
    public bool IsNullable() {
        return false;
    }

    [SpecialName]
    public bool IsValid() {
        return true;
    }

    [SpecialName]
    public bool IsConstant() {
        return false;
    }

    public Cell2 ParseSimple(char[] a, FormulaParser b) {
        return this;
    }

    /// <summary>
    /// Reports a pooled message to the parser and returns false, so no expression is accepted as
    /// compatible with an error.
    /// </summary>
    public bool CheckCompatible(Expression2 a, FormulaParser b) {
        FormulaParser c = b;
        c.ReportError(StringPool.Lookup(-187803800));
        return false;
    }

    /// <summary>
    /// Only a transformer at Level 0 can replace this value through Apply; at any other level the
    /// error is returned unchanged.
    /// </summary>
    public Expression2 Accept(Transformer a) {
        Transformer b = a;
        if (b.Level == 0)
        {
            ErrorValue d = this;
            Expression2 e = a.Apply(d);
            return e;
        }
        return this;
    }

    public void OnAccepted(Transformer a) {
    }

    public Expression2 Rebind(char[] a, FormulaParser b) {
        ErrorValue c = this;
        return c;
    }

    /// <summary>
    /// Advances Position by two without writing anything, the same width as the token ParseLenient
    /// emits, so later writes land where they would after a real token.
    /// </summary>
    public virtual Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 c) {
        ByteWriter2 d = c;
        int e = d.Position;
        e += 2;
        d.Position = e;
        return this;
    }

    /// <summary>
    /// Writes the token at Position. For example, with Position 10, buffer[10] becomes 28,
    /// buffer[11] becomes Code() and Position ends at 12. The buffer is indexed directly, so it
    /// must already have two free bytes.
    /// </summary>
    public virtual Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 c) {
        int d = c.Position;
        byte[] buffer = c.Buffer;
        c.Position = d + 1;
        buffer[d] = 28;
        byte[] f = c.Buffer;
        d = c.Position;
        c.Position = d + 1;
        f[d] = Code();
        return this;
    }

    [SpecialName]
    public virtual int Width() {
        return 0;
    }

    /// <summary>
    /// Index 0 yields the error itself; any other index wraps this error's Index() and that number
    /// in a TaggedValue3.
    /// </summary>
    public virtual Expression2 ElementAt(int a) {
        int b = a;
        if (b != 0)
        {
            ErrorValue c = this;
            TaggedValue3 d = new TaggedValue3(c.Index(), b);
            return d;
        }
        return this;
    }

    public virtual Expression2 Simplify() {
        ErrorValue a = this;
        return a;
    }

    public virtual void AppendToWithContext(char[] a, FormulaParser b, System.Text.StringBuilder c) {
        System.Text.StringBuilder d = c;
        ErrorValue e = this;
        string f = e.Text();
        d.Append(f);
    }

    public virtual void AppendTo(System.Text.StringBuilder a) {
        System.Text.StringBuilder b = a;
        ErrorValue c = this;
        string d = c.Text();
        b.Append(d);
    }

    /// <summary>
    /// Each subclass supplies the text, byte code, index and category that the members above rely
    /// on.
    /// </summary>
    public abstract string Text();

    public abstract byte Code();

    public abstract int Index();

    public abstract NumberValue Category();
}
