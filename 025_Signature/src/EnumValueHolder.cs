/// <summary>
/// Variant that holds an enum value under type id 22. It converts values assigned from other
/// variants into the enum type it currently holds. If the constructor gets null, it falls back to
/// the nested FallbackKind, so that type's zero member fixes the held type from then on. Every
/// later assignment keeps the current enum type. Numeric sources are converted by value, and enum
/// sources of another type are converted through their value too.
/// </summary>
internal sealed class EnumValueHolder : Variant {
    private System.Enum enumValue;
    public EnumValueHolder(System.Enum initial) {
        // The fallback also fixes the target type for later Assign and SetValue2 calls to
        // FallbackKind.
        this.enumValue = initial ?? (System.Enum)EnumValueHolder.FallbackKind.Value;
    }
    public System.Enum Value3() {
        return this.enumValue;
    }
    /// <summary>
    /// Rejects null so that the held value, and its type, is always present.
    /// </summary>
    public void Value2(System.Enum newValue) {
        if (newValue == null) {
            throw new System.ArgumentException();
        }
        this.enumValue = newValue;
    }
    public override object ValueAsObject() {
        return this.Value3();
    }
    /// <summary>
    /// Parses the text of the given object as a name or number of the current enum type; text that
    /// matches neither makes Enum.Parse throw.
    /// </summary>
    public override void SetValue2(object newValue) {
        this.Value2((System.Enum)System.Enum.Parse(this.Value3().GetType(), newValue.ToString()));
    }
    public override int TypeId() {
        return 22;
    }
    /// <summary>
    /// Copies the tag first, then converts by the source's type id. Ids 13, 8, 7, 20, 2, 11, 4 and
    /// 10 are numeric wrappers, and id 5 is an object wrapper, whose value goes through
    /// Enum.ToObject. Ids 3, 6, 9 and 12, and any other id except 22, throw
    /// ArgumentOutOfRangeException. Because the tag is set before the switch, a rejected source
    /// still leaves its tag copied.
    /// </summary>
    public override Variant Assign(Variant source) {
        this.Tag(source.Tag());
        int typeId = source.TypeId();
        switch (typeId) {
        case 13:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((ShortValue)source).Value()));
            break;
        case 8:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((IntegerVariant)source).Value()));
            break;
        case 7:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((LongValue)source).Value()));
            break;
        case 20:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((UShortValue)source).Value()));
            break;
        case 2:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((UIntValue)source).GetValue()));
            break;
        case 11:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((UInt64Value)source).Value()));
            break;
        case 4:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((SByteWrapper)source).Value()));
            break;
        case 10:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((ByteVariant)source).ByteValue()));
            break;
        case 5:
            this.Value2((System.Enum)System.Enum.ToObject(this.enumValue.GetType(), ((ObjectValue)source).Value()));
            break;
        case 3:
        case 6:
        case 9:
        case 12:
        default:
            // For another holder of the same enum type the value is taken as is; for a different
            // enum type it is mapped by underlying value, so a source member with value 2 becomes
            // this type's member with value 2.
            if (typeId == 22) {
                System.Type targetType = this.enumValue.GetType();
                System.Enum sourceValue = ((EnumValueHolder)source).Value3();
                if (sourceValue.GetType() == targetType) {
                    this.Value2(sourceValue);
                    break;
                }
                this.Value2((System.Enum)System.Enum.ToObject(targetType, (object)sourceValue));
                break;
            }
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    /// <summary>
    /// The new holder gets the same value and tag. Changing the copy later does not affect this
    /// one, because the field is reassigned rather than mutated.
    /// </summary>
    public override Variant Clone() {
        EnumValueHolder copy = new EnumValueHolder(this.enumValue);
        copy.Tag(this.Tag());
        return copy;
    }
    private enum FallbackKind : int {
        Value = 0,
    }
}
