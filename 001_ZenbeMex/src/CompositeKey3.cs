/*
 * An immutable key of one string and three unsigned 16-bit numbers, compared and hashed on all
 * four parts so it can serve as a dictionary or set key. The one-argument constructor sets the
 * three numbers to zero, and == and != both route through Equals(CompositeKey3).
 */
using System;
using System.Diagnostics;

internal readonly struct CompositeKey3 : IEquatable<CompositeKey3> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string text;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort second;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort third;

    public CompositeKey3(string text) : this(text, 0, 0, 0) {
    }

    public CompositeKey3(string text, ushort first, ushort second, ushort third) {
        // Null text is rejected here, but default(CompositeKey3) bypasses every constructor and
        // still carries a null text.
        this.text = text ?? throw new ArgumentNullException(StringTable.GetString(1246194271));
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public string Text() {
        return this.text;
    }

    public ushort First() {
        return this.first;
    }

    public ushort Second() {
        return this.second;
    }

    public ushort Third() {
        return this.third;
    }

    public static bool operator ==(CompositeKey3 left, CompositeKey3 right) {
        return left.Equals(right);
    }

    public static bool operator !=(CompositeKey3 left, CompositeKey3 right) {
        return !left.Equals(right);
    }

    public override bool Equals(object obj) {
        if (obj is CompositeKey3 other) {
            return this.Equals(other);
        }

        return false;
    }

    public bool Equals(CompositeKey3 other) {
        // Position matters: ("a", 1, 0, 0) and ("a", 0, 1, 0) are different keys, and string ==
        // compares ordinally and case-sensitively.
        return this.Text() == other.Text() && this.First() == other.First() && this.Second() == other.Second() && this.Third() == other.Third();
    }

    public override int GetHashCode() {
        // Hashes the same four parts that Equals compares, so equal keys always hash alike; keep
        // the two methods in step when a field is added.
        return HashHelper2.Combine(this.Text(), this.First(), this.Second(), this.Third());
    }

    public override string ToString() {
        return string.Format(StringTable.GetString(1246194260), this.Text(), this.First(), this.Second(), this.Third());
    }
}
