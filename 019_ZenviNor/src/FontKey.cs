/// <summary>
/// Equality key built from the base fields, a GridBox owner, a uint flags value and an IntegerPoint
/// array. Equals requires the same runtime type, and GetHashCode mixes the same parts, so keys that
/// compare equal hash alike.
/// </summary>
internal sealed class FontKey : StyleBase2
{
    private GridBox owner;
    private  uint flags;
    private IntegerPoint[] items;
    internal GridBox GetOwner() {
        return owner;
    }
    internal void SetOwner(GridBox value) {
        owner = value;
    }
    internal uint GetFlags() {
        return flags;
    }
    internal void SetFlags(uint value) {
        flags = value;
    }
    internal IntegerPoint[] GetItems() {
        return items;
    }
    internal void SetItems(IntegerPoint[] value) {
        items = value;
    }
    protected bool IsEqualTo(FontKey other) {
        // Owners are compared with object.Equals, so two null owners match; items are compared
        // element by element through TextLayout2.ArraysEqual.
        return BaseEquals(other) && object.Equals(owner, other.owner) && flags == other.flags && TextLayout2.ArraysEqual<IntegerPoint>(items, other.items);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (ReferenceEquals(this, obj)) {
            return true;
        }
        // An object of another type returns false instead of failing the cast.
        return obj.GetType() == this.GetType() && IsEqualTo((FontKey)obj);
    }
    public override int GetHashCode() {
        // Hashes the array's elements, as equality compares them, so equal keys with separate
        // arrays hash alike.
        return ((base.GetHashCode() * 397 ^ ((owner != null) ? owner.GetHashCode() : (0))) * 397 ^ (((int)flags))) * 397 ^ ArrayHelper.GetArrayHashCode(items);
    }
}
