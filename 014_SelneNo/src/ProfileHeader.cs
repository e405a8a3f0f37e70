/// <summary>
/// Seven header values: size, CMM type, version, device class, colour space, connection space and
/// description. Each is marked Serialized under a binary configuration. The parameterless
/// constructor, marked DefaultConstructor, leaves all values at their defaults. The setters are
/// private, so outside code supplies the values through the seven-argument constructor.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ProfileHeader
{
    [DefaultConstructor]
    internal ProfileHeader()
    {
    }

    internal ProfileHeader(uint size, uint cmmType, uint version, uint deviceClass, uint colorSpace, uint connectionSpace, string description)
    {
        Size = size;
        CmmType = cmmType;
        Version = version;
        DeviceClass = deviceClass;
        ColorSpace = colorSpace;
        ConnectionSpace = connectionSpace;
        Description = description;
    }

    [Serialized]
    internal uint Size { get; private set; }

    [Serialized]
    internal uint CmmType { get; private set; }

    [Serialized]
    internal uint Version { get; private set; }

    [Serialized]
    internal uint DeviceClass { get; private set; }

    [Serialized]
    internal uint ColorSpace { get; private set; }

    [Serialized]
    internal uint ConnectionSpace { get; private set; }

    [Serialized]
    internal string Description { get; private set; }
}
