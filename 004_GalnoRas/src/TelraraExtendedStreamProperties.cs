/*
 * Holds one fixed-layout metadata object read from a binary stream: the overridden ReadProperties
 * decodes a run of little fields in a set order and stores each through a private setter, and the
 * public getters then expose those values. The getters return zero (the field defaults) until
 * ReadProperties has run, because nothing else in the class assigns the fields.
 */
using System;

internal sealed class TelraraExtendedStreamProperties : TelraraObject {
    private ulong startTime;
    private ulong endTime;
    private uint dataBitrate;
    private uint bufferSize;
    private uint initialBufferFullness;
    private uint alternateDataBitrate;
    private uint alternateBufferSize;
    private uint alternateInitialBufferFullness;
    private uint maximumObjectSize;
    /// <summary>
    /// Stored as the enum type, but filled by a plain cast from a 32-bit value, so bits with no
    /// named member are kept as read.
    /// </summary>
    private GalnoRas.Metadata.Formats.Video.TelraraExtendedStreamPropertyFlags flags;
    private ushort streamNumber;
    private ushort languageIdIndex;
    private ulong averageTimePerFrame;
    private ushort streamNameCount;
    private ushort payloadObjectCount;

    /// <summary>
    /// Identifier this object type reports through GetFormatId; every instance returns the same
    /// value.
    /// </summary>
    public static readonly Guid ObjectId = new Guid("14E6A5CB-C672-4332-8399-A96952065B5A");

    public override Guid GetFormatId() {
        return ObjectId;
    }

    public ulong GetStartTime() {
        return this.startTime;
    }

    private void SetStartTime(ulong value) {
        this.startTime = value;
    }

    public ulong GetEndTime() {
        return this.endTime;
    }

    private void SetEndTime(ulong value) {
        this.endTime = value;
    }

    public uint GetDataBitrate() {
        return this.dataBitrate;
    }

    private void SetDataBitrate(uint value) {
        this.dataBitrate = value;
    }

    public uint GetBufferSize() {
        return this.bufferSize;
    }

    private void SetBufferSize(uint value) {
        this.bufferSize = value;
    }

    public uint GetInitialBufferFullness() {
        return this.initialBufferFullness;
    }

    private void SetInitialBufferFullness(uint value) {
        this.initialBufferFullness = value;
    }

    public uint GetAlternateDataBitrate() {
        return this.alternateDataBitrate;
    }

    private void SetAlternateDataBitrate(uint value) {
        this.alternateDataBitrate = value;
    }

    public uint GetAlternateBufferSize() {
        return this.alternateBufferSize;
    }

    private void SetAlternateBufferSize(uint value) {
        this.alternateBufferSize = value;
    }

    public uint GetAlternateInitialBufferFullness() {
        return this.alternateInitialBufferFullness;
    }

    private void SetAlternateInitialBufferFullness(uint value) {
        this.alternateInitialBufferFullness = value;
    }

    public uint GetMaximumObjectSize() {
        return this.maximumObjectSize;
    }

    private void SetMaximumObjectSize(uint value) {
        this.maximumObjectSize = value;
    }

    public GalnoRas.Metadata.Formats.Video.TelraraExtendedStreamPropertyFlags GetFlags() {
        return this.flags;
    }

    private void SetFlags(GalnoRas.Metadata.Formats.Video.TelraraExtendedStreamPropertyFlags value) {
        this.flags = value;
    }

    public ushort GetStreamNumber() {
        return this.streamNumber;
    }

    private void SetStreamNumber(ushort value) {
        this.streamNumber = value;
    }

    public ushort GetLanguageIdIndex() {
        return this.languageIdIndex;
    }

    private void SetLanguageIdIndex(ushort value) {
        this.languageIdIndex = value;
    }

    public ulong GetAverageTimePerFrame() {
        return this.averageTimePerFrame;
    }

    private void SetAverageTimePerFrame(ulong value) {
        this.averageTimePerFrame = value;
    }

    public ushort GetStreamNameCount() {
        return this.streamNameCount;
    }

    private void SetStreamNameCount(ushort value) {
        this.streamNameCount = value;
    }

    public ushort GetPayloadObjectCount() {
        return this.payloadObjectCount;
    }

    private void SetPayloadObjectCount(ushort value) {
        this.payloadObjectCount = value;
    }

    /// <summary>
    /// Reads strictly in sequence, so the order of these calls is the on-disk layout: two 64-bit
    /// times, seven 32-bit sizes and rates, the 32-bit flags, two 16-bit values, a 64-bit frame
    /// time and two 16-bit counts, 64 bytes in all. Swapping or dropping any call shifts every
    /// later field onto the wrong bytes. The method stops after the two counts and does not read
    /// the entries they count.
    /// </summary>
    protected override void ReadProperties(BinaryStreamReader reader) {
        this.SetStartTime(reader.ReadUInt64());
        this.SetEndTime(reader.ReadUInt64());
        this.SetDataBitrate(reader.ReadUInt32());
        this.SetBufferSize(reader.ReadUInt32());
        this.SetInitialBufferFullness(reader.ReadUInt32());
        this.SetAlternateDataBitrate(reader.ReadUInt32());
        this.SetAlternateBufferSize(reader.ReadUInt32());
        this.SetAlternateInitialBufferFullness(reader.ReadUInt32());
        this.SetMaximumObjectSize(reader.ReadUInt32());
        // No range check: a raw value of 0xFFFFFFFF becomes an enum value with all 32 bits set
        // rather than failing.
        this.SetFlags((GalnoRas.Metadata.Formats.Video.TelraraExtendedStreamPropertyFlags) reader.ReadUInt32());
        this.SetStreamNumber(reader.ReadUInt16());
        this.SetLanguageIdIndex(reader.ReadUInt16());
        this.SetAverageTimePerFrame(reader.ReadUInt64());
        // Only the number of entries is kept here; the entries themselves are not read by this
        // method.
        this.SetStreamNameCount(reader.ReadUInt16());
        this.SetPayloadObjectCount(reader.ReadUInt16());
    }
}
