/// <summary>
/// Holds three uint keys with value equality: two instances are equal only when their runtime types
/// match exactly and all three keys are equal. The hash multiplies by 397 and XORs each key,
/// unchecked so overflow wraps; for keys 1, 2, 3 it gives ((397 ^ 2) * 397) ^ 3 = 158403 ^ 3 =
/// 158400.
/// </summary>
internal sealed class CompositeKey7
    : RecordBase7 {
    private uint _firstKey;

    private uint _secondKey;

    private uint _thirdKey;

    internal uint GetFirstKey() {
        return _firstKey;
    }

    internal void SetFirstKey(uint value) {
        _firstKey = value;
    }

    internal uint GetSecondKey() {
        return _secondKey;
    }

    internal void SetSecondKey(uint value) {
        _secondKey = value;
    }

    internal uint GetThirdKey() {
        return _thirdKey;
    }

    internal void SetThirdKey(uint value) {
        _thirdKey = value;
    }

    protected bool KeyEquals(CompositeKey7 other) {
        return _firstKey == other._firstKey
            && _secondKey == other._secondKey
            && _thirdKey == other._thirdKey;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if (ReferenceEquals(this, obj)) {
            return true;
        }

        if (obj.GetType() != GetType()) {
            return false;
        }

        return KeyEquals((CompositeKey7)obj);
    }

    public override int GetHashCode() {
        unchecked {
            uint hash = ((_firstKey * 397u) ^ _secondKey) * 397u;
            return (int)(hash ^ _thirdKey);
        }
    }
}
