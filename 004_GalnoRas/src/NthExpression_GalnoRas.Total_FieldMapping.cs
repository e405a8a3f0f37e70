/*
 * Holds an An+B expression as an immutable pair of 16-bit values: step (A) and offset (B). Create
 * checks the range of both values and returns the shared Zero for (0, 0). The Is… predicates
 * recognise the named presets. ToString uses those presets to produce the short forms and
 * otherwise builds text such as "3n-2". Equality and hashing compare both components.
 */
using System;
using System.Diagnostics;

internal struct NthExpression : IEquatableText, System.IEquatable<IEquatableText>, System.IEquatable<NthExpression> {
    /// <summary>
    /// Coefficient A that multiplies n.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly short step;
    /// <summary>
    /// Constant B added after the n term.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly short offset;

    /// <summary>
    /// The constructor is private, so outside code must go through Create and its range checks.
    /// </summary>
    private NthExpression(short a, short b) {
        step = a;
        offset = b;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NthExpression Zero = new NthExpression(0, 0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NthExpression Linear = new NthExpression(1, 0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NthExpression Even = new NthExpression(2, 0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NthExpression Odd = new NthExpression(2, 1);

    public short GetStep() {
        return this.step;
    }

    public short GetOffset() {
        return this.offset;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey() {
        if (this.step == 0) {
            return this.offset == 0;
        }
        return false;
    }

    public bool IsLinear() {
        if (this.step == 1) {
            return this.offset == 0;
        }
        return false;
    }

    public bool IsEven() {
        if (this.step == 2) {
            return this.offset == 0;
        }
        return false;
    }

    public bool IsOdd() {
        if (this.step == 2) {
            return this.offset == 1;
        }
        return false;
    }

    /// <summary>
    /// Examples: (2,0) gives "even", (3,-2) gives "3n-2", (0,5) gives "5", (-1,4) gives "-n+4" and
    /// (0,-3) gives "-3".
    /// </summary>
    public override string ToString() {
        // https://www.w3.org/TR/css-syntax-3/#anb-microsyntax

        string result;

        if (this.HashKey()) {
            return "0";
        }

        if (this.IsLinear()) {
            return "n";
        }

        if (this.IsEven()) {
            return "even";
        }

        if (this.IsOdd()) {
            return "odd";
        }

        if (this.step == 0) {
            result = "";
        }
        else if (this.step == 1) {
            result = "n";
        }
        else if (this.step == -1) {
            result = "-n";
        }
        else {
            result = this.step + "n";
        }

        // omit +B when it is zero
        if (this.offset < 0) {
            // A negative offset brings its own minus sign when concatenated, so "3n" plus -2
            // becomes "3n-2".
            result += this.offset;
        }
        else if (this.offset > 0) {
            if (result == "") {
                // drop + for +B notation if n doesn't appear
                result = this.offset.ToString();
            }
            else {
                result = result + "+" + this.offset;
            }
        }

        return result;
    }

    public bool Equals(NthExpression other) {
        return this.step == other.step && this.offset == other.offset;
    }

    /// <summary>
    /// Matches only when the other value is a boxed NthExpression with the same step and offset.
    /// Other IEquatableText types never match.
    /// </summary>
    public bool Equals(IEquatableText other) {
        if (other == null) {
            return false;
        }

        return other is NthExpression && this.Equals((NthExpression)other);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        return obj is NthExpression && this.Equals((NthExpression)obj);
    }

    public override int GetHashCode() {
        unchecked {
            var step_copy = this.step;

            // Multiplying the step hash by 397 before the xor makes (1,2) and (2,1) usually hash
            // differently. The unchecked block lets the product wrap instead of throwing.
            var step_hash = ((((step_copy.GetHashCode() * 397) ^ this.offset.GetHashCode())));

            return step_hash;
        }
    }

    public static bool operator ==(NthExpression a, NthExpression b) {
        return a.Equals(b);
    }

    public static bool operator !=(NthExpression a, NthExpression b) {
        return !a.Equals(b);
    }

    /// <summary>
    /// (0,0) returns Zero before any check. Any other value outside -32768..32767 throws
    /// ArgumentOutOfRangeException that names the parameter, with step checked before offset.
    /// </summary>
    public static NthExpression Create(int a, int b) {
        if (a == 0 && b == 0) {
            return Zero;
        }

        if (a < short.MinValue || a > short.MaxValue) {
            throw new System.ArgumentOutOfRangeException("a", a, "A component (step) exceeds the 2-byte limitations");
        }

        if (b < short.MinValue || b > short.MaxValue) {
            throw new System.ArgumentOutOfRangeException("b", b, "B component (offset) exceeds the 2-byte limitations");
        }

        return new NthExpression((short)a, (short)b);
    }
}
