/*
 * Reads one block record from a WHIP stream. After the base read, it checks the token kind. It
 * then reads a 4-byte total length, 2-byte major and minor versions and an 8-byte payload, and
 * expects a closing byte with value 125. The object is marked materialized only when every check
 * passes.
 */
using System;

internal sealed class DwfWhipBlock : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject {
    private uint totalLength;
    private ushort versionMajor;
    private ushort versionMinor;
    private byte[] payload;
    /// <summary>
    /// Allocates the 8-byte payload up front, so GetPayload returns an array even before Read runs.
    /// </summary>
    public DwfWhipBlock() {
        SetPayload(new byte[PayloadSize()]);
    }

    internal uint GetTotalLength() {
        DwfWhipBlock a = this;
        return a.totalLength;
    }
    private void SetTotalLength(uint a) {
        totalLength = a;
    }
    internal ushort GetVersionMajor() {
        DwfWhipBlock a = this;
        return a.versionMajor;
    }
    private void SetVersionMajor(ushort a) {
        versionMajor = a;
    }
    internal ushort GetVersionMinor() {
        DwfWhipBlock a = this;
        return a.versionMinor;
    }
    private void SetVersionMinor(ushort a) {
        versionMinor = a;
    }
    internal byte[] GetPayload() {
        DwfWhipBlock a = this;
        return a.payload;
    }
    private void SetPayload(byte[] a) {
        payload = a;
    }
    internal int PayloadSize() {
        return 8;
    }
    internal override void Read(WhipReader a, IWhipDataReader b) {
        base.Read(a, b);
        if (a.GetTokenKind() != ObjectKind.chjc) throw new Exception(ResourceStrings2.GetString(-923368315));
        // BitConverter decodes in the machine's byte order, so these fields come out little-endian
        // on little-endian hardware.
        SetTotalLength(BitConverter.ToUInt32(b.ReadBytes(4), 0));
        SetVersionMajor(BitConverter.ToUInt16(b.ReadBytes(2), 0));
        SetVersionMinor(BitConverter.ToUInt16(b.ReadBytes(2), 0));
        SetPayload(b.ReadBytes(PayloadSize()));
        // This is the 17th byte after the base read (4 + 2 + 2 + 8 + 1). Any other value throws,
        // and the object is not marked materialized.
        if (b.ReadBytes(1)[0] != 125) throw new Exception(ResourceStrings2.GetString(-923367864));
        IsMaterialized = true;
    }
}
