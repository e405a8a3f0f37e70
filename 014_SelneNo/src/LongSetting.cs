/// <summary>
/// Holds a long setting value. Reading from a SettingReader takes an Int64 and marks the value as
/// set. Initialize(object) only unboxes, so it throws unless given a boxed long, and it leaves
/// IsSet unchanged.
/// </summary>
internal sealed class LongSetting : ValueHolderBase<long>
{
    private readonly SettingOwner sourceOwner;

    public LongSetting(SettingOwner ownerProperty)
    {
        sourceOwner = ownerProperty;
    }

    public override void Initialize(SettingReader reader)
    {
        this.Value = reader.ReadInt64();
        this.IsSet = true;
    }

    public override void Initialize(object value)
    {
        this.Value = (long)value;
    }

    internal override object GetBoxedValue()
    {
        object value = this.Value;
        return value;
    }
}
