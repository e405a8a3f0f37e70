using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal sealed class DeviceRecord
{
    public int recordId;
    public int version;
    public int flags;
    public int sizeHint;
    public int attributes;
    public byte kind;
    public byte level;
    public byte mode;
    public byte channel;
    public byte priority;
    public byte reserved;
    public byte group;
    public byte extra;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string label;

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922805918), this.recordId, this.version, this.flags, this.sizeHint, this.attributes, this.kind, this.level, this.mode, this.channel, this.priority, this.reserved, this.group, this.extra, this.label);
    }

    public override int GetHashCode()
    {
        return ((((((((((((this.recordId * 397 ^ this.version) * 397 ^ this.flags) * 397 ^ this.sizeHint) * 397 ^ this.attributes) * 397 ^ (int)this.kind) * 397 ^ (int)this.level) * 397 ^ (int)this.mode) * 397 ^ (int)this.channel) * 397 ^ (int)this.priority) * 397 ^ (int)this.reserved) * 397 ^ (int)this.group) * 397 ^ (int)this.extra) * 397 ^ this.label.GetHashCode();
    }
}
