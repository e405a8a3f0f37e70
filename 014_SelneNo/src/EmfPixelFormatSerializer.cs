/*
 * Reads and writes a fixed-layout pixel format descriptor as a flat little-endian record, one
 * field after another in a set order. Read takes two 16-bit values, one 32-bit flags value, twenty
 * single bytes and three 32-bit masks, 40 bytes in all. Write emits the same properties in the
 * same order. The two methods share no state, so a record survives a round trip only while both
 * keep this order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfPixelFormatSerializer {
    public EmfPixelFormatSerializer() {
    }
    public static EmfPixelFormatDescriptor Read(BinaryReader reader) {
        // Object initializer members are evaluated top to bottom, so the order of these lines is
        // the order in the stream; moving one line shifts every later field.
        return new EmfPixelFormatDescriptor() {
            NSize = reader.ReadInt16(),
            NVersion = reader.ReadInt16(),
            DwFlags = reader.ReadInt32(),
            IPixelType = reader.ReadByte(),
            CColorBits = reader.ReadByte(),
            CRedBits = reader.ReadByte(),
            CRedShift = reader.ReadByte(),
            CGreenBits = reader.ReadByte(),
            CGreenShift = reader.ReadByte(),
            CBlueBits = reader.ReadByte(),
            CBlueShift = reader.ReadByte(),
            CAlphaBits = reader.ReadByte(),
            CAlphaShift = reader.ReadByte(),
            CAccumBits = reader.ReadByte(),
            CAccumRedBits = reader.ReadByte(),
            CAccumGreenBits = reader.ReadByte(),
            CAccumBlueBits = reader.ReadByte(),
            CAccumAlphaBits = reader.ReadByte(),
            CDepthBits = reader.ReadByte(),
            CStencilBits = reader.ReadByte(),
            CAuxBuffers = reader.ReadByte(),
            ILayerType = reader.ReadByte(),
            BReserved = reader.ReadByte(),
            DwLayerMask = reader.ReadInt32(),
            DwVisibleMask = reader.ReadInt32(),
            DwDamageMask = reader.ReadInt32()
        };
    }
    /// <summary>
    /// BinaryWriter picks its overload from each property's declared type. The bytes written match
    /// what Read consumed only while NSize and NVersion stay 16-bit, the flag and mask fields stay
    /// 32-bit and the rest stay single bytes.
    /// </summary>
    public static void Write(BinaryWriter writer, EmfPixelFormatDescriptor descriptor) {
        writer.Write(descriptor.NSize);
        writer.Write(descriptor.NVersion);
        writer.Write(descriptor.DwFlags);
        writer.Write(descriptor.IPixelType);
        writer.Write(descriptor.CColorBits);
        writer.Write(descriptor.CRedBits);
        writer.Write(descriptor.CRedShift);
        writer.Write(descriptor.CGreenBits);
        writer.Write(descriptor.CGreenShift);
        writer.Write(descriptor.CBlueBits);
        writer.Write(descriptor.CBlueShift);
        writer.Write(descriptor.CAlphaBits);
        writer.Write(descriptor.CAlphaShift);
        writer.Write(descriptor.CAccumBits);
        writer.Write(descriptor.CAccumRedBits);
        writer.Write(descriptor.CAccumGreenBits);
        writer.Write(descriptor.CAccumBlueBits);
        writer.Write(descriptor.CAccumAlphaBits);
        writer.Write(descriptor.CDepthBits);
        writer.Write(descriptor.CStencilBits);
        writer.Write(descriptor.CAuxBuffers);
        writer.Write(descriptor.ILayerType);
        writer.Write(descriptor.BReserved);
        writer.Write(descriptor.DwLayerMask);
        writer.Write(descriptor.DwVisibleMask);
        writer.Write(descriptor.DwDamageMask);
    }
}
