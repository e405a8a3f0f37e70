/*
 * Holds a fixed set of shared channel-format descriptors, each with a name, a description and a
 * channel count. The constructor is private, so only the five static instances exist. GetByKind
 * maps an ImageDataOwner value to one of them, and the other getters return a particular instance
 * directly.
 */
using System;

internal sealed class ChannelFormat
{
    private readonly string name;
    private readonly string description;
    private readonly int channelCount;
    private ChannelFormat(string name, string description, int channelCount) { this.name = name; this.description = description; this.channelCount = channelCount; }
    static readonly ChannelFormat gray = new ChannelFormat(StringTable.DecodeString(2109492687), StringTable.DecodeString(2109501865), 1);
    static readonly ChannelFormat rgb = new ChannelFormat(StringTable.DecodeString(2109492732), StringTable.DecodeString(2109492698), 3);
    static readonly ChannelFormat rgba = new ChannelFormat(StringTable.DecodeString(2109492716), StringTable.DecodeString(2109492672), 4);
    static readonly ChannelFormat indexed = new ChannelFormat(StringTable.DecodeString(2109492509), StringTable.DecodeString(2109501799), 1);
    /// <summary>
    /// The unknown format has an empty description and zero channels.
    /// </summary>
    static readonly ChannelFormat unknown = new ChannelFormat(StringTable.DecodeString(2109502397), string.Empty, 0);
    /// <summary>
    /// Only three kinds are mapped: ima888 goes to the 3-channel rgb format, Bw to the 1-channel
    /// indexed format and Default to gray. Any other value throws InvalidOperationException, so
    /// rgba and unknown can be reached only through their own getters.
    /// </summary>
    internal static ChannelFormat GetByKind(ImageDataOwner kind)
    {
        switch (kind)
        {
            case ImageDataOwner.ima888:
                return GetRgb();
            case ImageDataOwner.Bw:
                return GetIndexed();
            case ImageDataOwner.Default:
                return GetGray();
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109722965));
        }
    }
    internal static ChannelFormat GetGray() { return gray; }
    internal static ChannelFormat GetRgb() { return rgb; }
    internal static ChannelFormat GetRgba() { return rgba; }
    internal static ChannelFormat GetIndexed() { return indexed; }
    internal static ChannelFormat GetUnknown() { return unknown; }
    internal string GetName() { return name; }
    internal string GetDescription() { return description; }
    internal int GetChannelCount() { return channelCount; }
}
