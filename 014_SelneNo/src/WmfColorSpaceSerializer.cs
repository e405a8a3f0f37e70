/*
 * Reads and writes a WMF logical colour space record with a BinaryReader or BinaryWriter. The
 * fields are signature, version, colour space type, intent, CIE endpoints and three gamma values,
 * followed by an optional ASCII filename. Both methods use the same field order, so a change to
 * one must be matched in the other.
 */
using System;
using System.Text;

// ReSharper disable once CheckNamespace
internal sealed class WmfColorSpaceSerializer
{
    #region Methods

    public static SelneNo.FileFormats.Wmf.Objects.WmfLogColorSpace ReadLogColorSpace(System.IO.BinaryReader reader)
    {
        long pos = reader.BaseStream.Position - 8;

        var obj = new SelneNo.FileFormats.Wmf.Objects.WmfLogColorSpace();

        obj.Signature = reader.ReadInt32();
        obj.Version = reader.ReadInt32();
        obj.ColorSpaceType = (SelneNo.FileFormats.Wmf.Consts.WmfLogicalColorSpaceEnum)reader.ReadInt32();
        obj.Intent = (SelneNo.FileFormats.Wmf.Consts.WmfGamutMappingIntent)reader.ReadInt32();
        obj.Endpoints = WmfColorSpaceIO.ReadCieTriple(reader);
        obj.GammaRed = reader.ReadInt32();
        obj.GammaGreen = reader.ReadInt32();
        obj.GammaBlue = reader.ReadInt32();
        // The filename byte count is the number of bytes between the point eight bytes before
        // entry and the current position.
        int len = (int)(reader.BaseStream.Position - pos);
        if (len > 0)
        {
            byte[] fn = reader.ReadBytes(len);
            obj.Filename = Encoding.ASCII.GetString(fn);
        }

        return obj;
    }

    public static void WriteLogColorSpace(System.IO.BinaryWriter writer, SelneNo.FileFormats.Wmf.Objects.WmfLogColorSpace value)
    {
        writer.Write(value.Signature);
        writer.Write(value.Version);
        writer.Write((int)value.ColorSpaceType);
        writer.Write((int)value.Intent);
        WmfColorSpaceIO.WriteCieTriple(writer, value.Endpoints);
        writer.Write(value.GammaRed);
        writer.Write(value.GammaGreen);
        writer.Write(value.GammaBlue);
        // A null Filename writes nothing, and a present one is written with no length prefix or
        // terminator.
        byte[] bytes = value.Filename != null ? Encoding.ASCII.GetBytes(value.Filename) : null;
        if (bytes != null)
            writer.Write(bytes, 0, bytes.Length);
    }

    #endregion
}
