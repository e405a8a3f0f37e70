/*
 * Reads, writes and removes an XMP packet held in a QuickTime movie's atom tree at the path moov,
 * udta, XMP_. Atom lookups return stacks of MovAtom, and each method works on the top entry.
 * Writing needs an uncompressed moov atom. MoveBoxToEnd is applied to moov before the old packet
 * is removed and the new one is inserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class MovXmpHandler : MovAtomReader, IXmpHolder
{
    public bool HasXmpPacket()
    {
        return GetXmpAtoms().Count > 0;
    }

    /// <summary>
    /// Only the top atom found is read. Its data bytes are read from the active stream and parsed
    /// into a packet wrapper. Returns null when no XMP_ atom exists.
    /// </summary>
    public XmpPacketWrapper XmpPacket()
    {
        var packetInfo = GetXmpAtoms();

        if (packetInfo.Count > 0)
        {
            MovAtom atom = packetInfo.Peek();
            var dataBytes = new byte[atom.DataSize];
            ActiveStream().Seek(atom.DataOffset, SeekOrigin.Begin);
            ActiveStream().Read(dataBytes, 0, dataBytes.Length);
            var reader = new XmpPacketLoader(dataBytes);
            return reader.GetPacketWrapper();
        }

        return null;
    }

    public void SetXmpPacket(XmpPacketWrapper metadata)
    {
        var moovs = FindBoxes(new[] { "moov" });
        // A file without moov cannot take the packet, so this throws InvalidFormatException.
        if (moovs.Count == 0) throw new InvalidFormatException(string.Format("The '{0}' atom is missing", "moov"));

        var movAtom = moovs.Peek();
        // The moov data is searched for a cmov child, and finding one is rejected.
        if (__nc777ccbe91255ec99e3b1fb3("cmov", movAtom.DataOffset, movAtom.DataSize).Count > 0)
            throw new NotSupportedException("Compressed movie atoms are not supported yet");

        MoveBoxToEnd(movAtom);
        RemoveXmpAtom();

        var udtaList = FindBoxes(new[] { "moov", "udta" });

        // When udta exists, the new XMP_ atom is inserted as its first child.
        if (udtaList.Count > 0)
        {
            var packetBytes = GetConverter().arhb(metadata.GetXmpRepresentation());
            InsertBox("XMP_", packetBytes, udtaList, ede.FirstChild);
            return;
        }

        // moov is looked up again after the earlier edits rather than reusing the first result.
        moovs = FindBoxes(new[] { "moov" });
        var packetData = GetConverter().arhb(metadata.GetXmpRepresentation());
        using (var dataStream = new MemoryStream())
        {
            // Builds a new udta body: a 4-byte size, the 4-byte XMP_ type, then the packet. For a
            // 100-byte packet the size written is 108.
            GetConverter().arhb(dataStream, (uint)(packetData.Length + 4 + 4));
            GetConverter().arhb(dataStream, "XMP_");
            GetConverter().arhb(dataStream, packetData);
            InsertBox("udta", dataStream.ToArray(), moovs, ede.LastChild);
        }
    }

    /// <summary>
    /// When an XMP_ atom exists, this removes it and returns true. Otherwise it changes nothing and
    /// returns false.
    /// </summary>
    public bool IsXmpDirty()
    {
        var packetInfo = GetXmpAtoms();
        if (packetInfo.Count > 0)
        {
            while (packetInfo.Count > 1) packetInfo.Pop();
            var atom = packetInfo.Peek();
            MoveBoxToEnd(atom);
            RemoveXmpAtom();
            return true;
        }
        return false;
    }

    private void RemoveXmpAtom()
    {
        var udtaList = FindBoxes(new[] { "moov", "udta" });

        if (udtaList.Count > 0)
        {
            var udtaAtom = udtaList.Peek();
            // Lists every child atom of udta, and any XMP_ among them is deleted through udtaList.
            var xmps = __nc777ccbe91255ec99e3b1fb3(null, udtaAtom.DataOffset, udtaAtom.DataSize);
            if (xmps.Count > 0)
            {
                foreach (var atom in xmps)
                    if (atom.Type == "XMP_")
                    {
                        if (xmps.Count > 1) udtaList.Push(atom);
                        DeleteBox(udtaList);
                    }
            }
        }
    }

    private Stack<MovAtom> GetXmpAtoms()
    {
        return FindBoxes(new[] { "moov", "udta", "XMP_" });
    }
}
