/*
 * Groups several small, independent helpers. A factory reports the zTXt chunk kind and hands out
 * new writers, another turns any id into a generic chunk, and an exception type passes its message
 * and inner exception to its base. BitWriter packs bits into a caller-supplied byte array from the
 * most significant bit down, storing each byte once its lowest bit is passed or on flush.
 * TransformState is a plain bag of drawing values, and ElementRenderer picks a primary or
 * alternate handler from IsAlternate and schedules it over a region.
 */
using System;

internal sealed class ChHolder {
    private ItemCollection items;

    public ChHolder() {
        items = new ItemCollection();
    }

    /// <summary>
    /// Returns the collection built in the constructor, so it is never null.
    /// </summary>
    internal ItemCollection GetCh() {
        return (items);
    }
}

internal sealed class ZTxtChunkFactory: ChunkDecoder {
    public ZTxtChunkFactory() {
    }

    [System.Runtime.CompilerServices.SpecialName()]
    public override ChunkKind ChunkType() {
        return (ChunkKind.zTXt);
    }

    /// <summary>
    /// The reader and length are not used; every call gives a fresh writer.
    /// </summary>
    protected override ChunkWriterBase CreateChunk(ChunkReader reader, int length) {
        return (new ZTxtChunkWriter ());
    }
}

[MarkerAttribute]
internal sealed class RecordException2: BaseDetailException {
    public RecordException2(string message)
            : base(message) {
    }

    public RecordException2(string message, Exception innerException)
            : base(message, innerException) {
    }
}

internal sealed class ElementFactory2: ItemFactoryBase {
    public ElementFactory2() {
    }

    /// <summary>
    /// Any id, including zero, is accepted and wrapped without checks.
    /// </summary>
    public Chunk CreateElement(ushort id) {
        return (new GenericChunk (id));
    }
}

/// <summary>
/// Bits are set with SetBit and advanced with NextBit; for bits 1, 0, 1 the calls SetBit, NextBit,
/// NextBit, SetBit, NextBit leave currentByte at 128 + 32 = 160 with mask 16, and Flush then stores
/// 160.
/// </summary>
internal sealed class BitWriter {
    private int mask;
    private int position;
    private int currentByte;
    private byte[] buffer;

    public BitWriter(byte[] buffer) {
        this.buffer = buffer;
        Reset();
    }

    public void SetBit() {
        currentByte += ((byte) mask);
    }

    public void NextBit() {
        // Once the lowest bit is passed, the byte is stored and SetPosition moves to the next
        // index, which also resets the mask to 128 and clears the byte.
        if (IsLastBit()) {
            WriteCurrentByte();
            int h = GetPosition();
            SetPosition(h + 1);
        } else
            mask >>= 1;
    }

    public void Flush() {
        // A byte is written only when the mask has moved off the top bit and the index is inside
        // the buffer.
        if (mask != 128 && position < buffer.Length)
            WriteCurrentByte();
    }

    private void Reset() {
        mask = 128;
        currentByte = 0;
    }

    private void WriteCurrentByte() {
        buffer[GetPosition()] = ((byte) currentByte);
    }

    public int GetPosition() {
        return (position);
    }

    public void SetPosition(int value) {
        // Flushing before the index changes keeps a partial byte at its old position instead of
        // losing it.
        Flush();
        Reset();
        position = value;
    }

    private bool IsLastBit() {
        return (mask == 1);
    }
}

internal sealed class TransformState: ResourceBase {
    private float weight;
    private float height;
    private int index;
    private double angle;
    private Color2 stroke;
    private float thickness;
    /// <summary>
    /// Fill starts transparent, while the other fields keep their default values.
    /// </summary>
    public Color2 Fill = Color2.Transparent();

    public TransformState() {
    }

    public float GetWeight() {
        return (weight);
    }

    public void SetWeight(float value) {
        weight = value;
    }

    public float GetHeight() {
        return (height);
    }

    public void SetHeight(float value) {
        height = value;
    }

    public int GetIndex() {
        return (index);
    }

    public void SetIndex(int value) {
        index = value;
    }

    public double GetAngle() {
        return (angle);
    }

    public void SetAngle(double value) {
        angle = value;
    }

    public Color2 GetStroke() {
        return (stroke);
    }

    public void SetStroke(Color2 value) {
        stroke = value;
    }

    public float GetThickness() {
        return (thickness);
    }

    public void SetThickness(float value) {
        thickness = value;
    }
}

[ArrayLayoutAttribute(ClassKind.Interface)]
internal sealed class ElementRenderer: SettingsData {
    public ElementRenderer(CompressionOptions options, int width, int height, DecodeOptions3 decodeOptions)
            : base(options, width, height, decodeOptions) {
    }

    [ConstructorMarkerAttribute]
    protected ElementRenderer() {
    }

    public byte[] GetData() {
        return (DataBuffer.ToArray());
    }

    public override void RenderPrimary(ByteSource2 source, IntRect bounds, CopyStepBase step) {
        // GetData supplies the DataBuffer contents to whichever handler IsAlternate selects.
        DecodeHandler br = (!IsAlternate) ? ((DecodeHandler) new PrimaryDecodeHandler (this, source, step, GetData())) : ((DecodeHandler) new AlternateDecodeHandler (this, source, step, GetData()));

        // Only handlers that are also BufferProviders get the context options here.
        if (br is BufferProvider) {
            ((BufferProvider) br).SetOptions(Context.GetOptions());
        }

        RegionScheduler.Schedule(bounds, br, (IRegionOwner) GetOwner());
    }

    public override void RenderSecondary(ByteSource2 source, IntRect bounds, BitFormat format, ByteSink sink) {
        // The alternate renderer also receives the palette, and both renderers get the context
        // options through their constructors.
        DecodeHandler br = (!IsAlternate) ? ((DecodeHandler) new CommandRenderer (this, source, GetData(), format, sink, Context.GetOptions())) : ((DecodeHandler) new AlternateCommandRenderer (this, source, GetData(), base.Palette, format, sink, Context.GetOptions()));

        RegionScheduler.Schedule(bounds, br, (IRegionOwner) GetOwner());
    }
}
