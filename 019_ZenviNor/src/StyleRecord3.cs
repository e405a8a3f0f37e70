/// <summary>
/// Holds a font-style record: a fixed signature and version, a size, a character set, a pitch, a
/// key, three integer values and a face name. The signature and version setters each accept a
/// single constant and throw ArgumentOutOfRangeException for anything else, so a new record holds
/// zero in both until they are set. Equality requires the same runtime type and compares all ten
/// fields, the key through object.Equals and the face name ordinally. The hash folds the same
/// fields in the same order with multiplier 397.
/// </summary>
internal sealed class StyleRecord3 : ShallowCloneable {
    private uint signature;

    internal uint GetSignature() {
        return signature;
    }

    internal void SetSignature(uint value) {
        // Any other value throws before the field is assigned, so a failed call leaves the
        // previous signature in place.
        if (value != 1347637059u) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922805052));
        }

        signature = value;
    }

    private uint version;

    internal uint GetVersion() {
        return version;
    }

    internal void SetVersion(uint value) {
        // 1024 is the only accepted version, and other values throw without changing the field.
        if (value != 1024u) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922805047));
        }

        version = value;
    }

    private uint size;

    internal uint GetSize() {
        return size;
    }

    internal void SetSize(uint value) {
        size = value;
    }

    private CharSet2 charSet;

    internal CharSet2 GetCharSet() {
        return charSet;
    }

    internal void SetCharSet(CharSet2 value) {
        charSet = value;
    }

    private FontPitch pitch;

    internal FontPitch GetPitch() {
        return pitch;
    }

    internal void SetPitch(FontPitch value) {
        pitch = value;
    }

    private ThreeSlotKey key;

    internal ThreeSlotKey GetKey() {
        return key;
    }

    internal void SetKey(ThreeSlotKey value) {
        key = value;
    }

    private int firstValue;

    internal int GetFirstValue() {
        return firstValue;
    }

    internal void SetFirstValue(int value) {
        firstValue = value;
    }

    private int secondValue;

    internal int GetSecondValue() {
        return secondValue;
    }

    internal void SetSecondValue(int value) {
        secondValue = value;
    }

    private int thirdValue;

    internal int GetThirdValue() {
        return thirdValue;
    }

    internal void SetThirdValue(int value) {
        thirdValue = value;
    }

    private string faceName;

    internal string GetFaceName() {
        return faceName;
    }

    internal void SetFaceName(string value) {
        faceName = value;
    }

    protected bool IsEqualTo(StyleRecord3 other) {
        return signature == other.signature
            && version == other.version
            && size == other.size
            && charSet == other.charSet
            && pitch == other.pitch
            && object.Equals(key, other.key)
            && firstValue == other.firstValue
            && secondValue == other.secondValue
            && thirdValue == other.thirdValue
            && string.Equals(faceName, other.faceName);
    }

    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        if (obj.GetType() != GetType())
            return false;
        return IsEqualTo((StyleRecord3)obj);
    }

    public override int GetHashCode() {
        // The first five fields are folded in unsigned arithmetic, which wraps on overflow in an
        // unchecked context. For example, signature 0 and version 1024 give 1024 before the next
        // multiply.
        uint hash = ((((signature * 397u
            ^ version)
            * 397u
            ^ size)
            * 397u
            ^ (uint)(int)charSet)
            * 397u
            ^ (uint)(int)pitch)
            * 397u;
        // The unsigned partial result is reinterpreted as int for the remaining fields, and a null
        // key or face name contributes 0.
        return ((((((int)hash
            ^ ((key != null)
                ? key.GetHashCode()
                : 0))
            * 397
            ^ firstValue)
            * 397
            ^ secondValue)
            * 397
            ^ thirdValue)
            * 397)
            ^ ((faceName != null) ? faceName.GetHashCode() : 0);
    }
}
