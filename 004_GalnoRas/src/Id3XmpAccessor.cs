/*
 * Stores an XMP packet inside an MP3's ID3v2 tag as a private frame whose owner identifier is
 * 'XMP'. FindXmpFrame, used by the read and remove paths, returns the first PRIV frame with that
 * owner (compared case-insensitively) that has binary data, or null when there is no tag. Reading
 * loads the packet from that frame's bytes. Writing first strips matching frames through
 * IsXmpDirty, or creates a tag if none exists, and then adds one new frame holding the packet's
 * UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Metadata.Formats.Audio;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class Id3XmpAccessor : IXmpHolder
{
    private readonly MP3RootPackage package;

    internal Id3XmpAccessor(MP3RootPackage package)
    {
        this.package = package;
    }

    public bool HasXmpPacket()
    {
        return FindXmpFrame() != null;
    }

    public XmpPacketWrapper XmpPacket()
    {
        ID3V2PrivateFrame xmpFrame = FindXmpFrame();
        if (xmpFrame != null && xmpFrame.BinaryData != null)
        {
            // Extract XMP package
            XmpPacketLoader wrapper = new XmpPacketLoader(xmpFrame.BinaryData);
            return wrapper.GetPacketWrapper();
        }

        return null;
    }

    public void SetXmpPacket(XmpPacketWrapper packet)
    {
        // Create tag or clean existing one
        if (package.ID3V2 != null) IsXmpDirty();
        else package.ID3V2 = new ID3V2Tag();

        // Re-write XMP data
        byte[] data = System.Text.Encoding.UTF8.GetBytes(packet.GetXmpRepresentation());
        package.ID3V2.Add(new ID3V2PrivateFrame(@"XMP", data));
    }

    /// <summary>
    /// Re-runs the lookup after each removal until no match is left, and returns true if at least
    /// one frame was removed. Frames with null data are never matched, so they are kept.
    /// </summary>
    public bool IsXmpDirty()
    {
        ID3V2PrivateFrame xmpFrame = FindXmpFrame();
        bool removed = xmpFrame != null;
        while (xmpFrame != null)
        {
            package.ID3V2.Remove(xmpFrame);
            xmpFrame = FindXmpFrame();
        }

        return removed;
    }

    private ID3V2PrivateFrame FindXmpFrame()
    {
        if (package.ID3V2 != null)
        {
            ID3V2TagFrame[] xmpFrames = package.ID3V2.Get(@"PRIV");
            if (xmpFrames != null)
            {
                foreach (var xmpFrame in xmpFrames)
                {
                    var frame = (ID3V2PrivateFrame)xmpFrame;
                    if (@"XMP".Equals(frame.OwnerIdentifier, StringComparison.OrdinalIgnoreCase) &&
                        frame.BinaryData != null)
                    {
                        return frame;
                    }
                }
            }
        }

        return null;
    }
}
