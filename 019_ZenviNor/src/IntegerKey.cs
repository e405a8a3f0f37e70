/*
 * Mutable integer key with value equality: two IntegerKey instances are equal when their ints
 * match, and the hash is the int's own hash.
 */
using System;
using ZenviNor.Dwf;

internal sealed class IntegerKey : EquatableKey {
    private int value;
    public IntegerKey(int value) {
        this.value = value;
    }
    public static IntegerKey Zero = new IntegerKey(0);
    public int GetValue() {
        return this.value;
    }
    /// <summary>
    /// Changing the value of a key that is already in a hashed collection changes its hash, so
    /// lookups for it then miss.
    /// </summary>
    public void SetValue(int value) {
        this.value = value;
    }
    public override String ToString() {
        return this.value.ToString();
    }
    /// <summary>
    /// Only IntegerKey instances can compare equal. For example, a boxed 5 compared with an
    /// IntegerKey of 5 gives false.
    /// </summary>
    public override bool Equals(object obj) {
        IntegerKey d = obj as IntegerKey;
        if ((object)d == null) {
            return false;
        }
        return (this.value == d.value);
    }
    /// <summary>
    /// The right operand is typed object, so a null left operand equals only a null right.
    /// </summary>
    public static bool operator ==(IntegerKey left, object right) {
        if ((object)left == null) {
            return right == null;
        }
        return left.Equals(right);
    }
    public static bool operator !=(IntegerKey left, object right) {
        if ((object)left == null) {
            return right != null;
        }
        return !left.Equals(right);
    }
    public override int GetHashCode() {
        return this.value.GetHashCode();
    }
}
