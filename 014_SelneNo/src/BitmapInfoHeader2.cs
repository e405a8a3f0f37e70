using System;
using System.IO;

/// <summary>
/// BITMAPINFOHEADER fields. A 12-byte core header is read but stored as the 40-byte form.
/// </summary>
internal sealed class BitmapInfoHeader2 {
  
    internal int HeaderSize = 0x28;
    internal int Width;
    internal int Height;
    internal ushort Planes;
    internal ushort BitCount;
    internal uint Compression;
    internal uint ImageSize;
    internal int XPelsPerMeter;
    internal int YPelsPerMeter;
    internal uint ColorsUsed;
    internal uint ColorsImportant;
    internal BitmapInfoHeader2() {
    }

    internal void ReadFrom(BinaryReader reader) {
        this.HeaderSize = reader.ReadInt32();
        switch(this.HeaderSize) {
            // The core header has 16-bit dimensions and no compression or color fields, so those
            // keep their defaults.
            case 0xC: //LEGACY
                this.HeaderSize = 0x28;
                this.Width = (int)reader.ReadUInt16();
                this.Height = (int)reader.ReadUInt16();
                this.Planes = reader.ReadUInt16();
                this.BitCount = reader.ReadUInt16();
                break;
            case 0x28:
            // Unknown sizes are read as 40 bytes. Any extra header bytes are skipped, except with
            // bitfields, whose masks open them and are then read as the palette.
            default:
                this.Width = reader.ReadInt32();
                this.Height = reader.ReadInt32();
                this.Planes = reader.ReadUInt16();
                this.BitCount = reader.ReadUInt16();
                this.Compression = reader.ReadUInt32();
                this.ImageSize = reader.ReadUInt32();
                this.XPelsPerMeter = reader.ReadInt32();
                this.YPelsPerMeter = reader.ReadInt32();
                this.ColorsUsed = reader.ReadUInt32();
                this.ColorsImportant = reader.ReadUInt32();
                if(this.HeaderSize > 0x28) {
                    if(this.Compression != 3) {
                        reader.ReadBytes(this.HeaderSize - 0x28);
                    }
                    this.HeaderSize = 0x28;
                }
                break;
        }
    }

    internal void WriteTo(BinaryWriter writer) {
        writer.Write(this.HeaderSize);
        writer.Write(this.Width);
        writer.Write(this.Height);
        writer.Write((System.Int16)this.Planes);
        writer.Write((System.Int16)this.BitCount);
        writer.Write((Int32)this.Compression);
        writer.Write((Int32)this.ImageSize);
        writer.Write(this.XPelsPerMeter);
        writer.Write(this.YPelsPerMeter);
        writer.Write((Int32)this.ColorsUsed);
        writer.Write((Int32)this.ColorsImportant);
    }

    /// <summary>
    /// Size in bytes: 16- and 32-bit bitfields need 3 masks (12 bytes), and 24-bit images have no
    /// palette. Otherwise it is ColorsUsed entries, or 2^BitCount entries, at 4 bytes each. For
    /// example, 8 bits gives 1024 bytes.
    /// </summary>
    internal int CalculatePaletteSize() {
        if(this.BitCount == 32 || this.BitCount == 16) {
            if(this.Compression == 3) {
                return (12);
            }
            return (0);
        } else if(this.BitCount == 24) {
            return (0);
        }
        return ((this.ColorsUsed!= 0) ? (int)this.ColorsUsed : ((int)1 << this.BitCount))*4;
    }
}
