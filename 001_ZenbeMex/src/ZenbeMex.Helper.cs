using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;

internal static class RtfOleObjectWriter
{
    internal static void WriteLinkedObjectStart(SCi writer, string linkFieldCode, EUe field)
    {
        ZCQ builder = writer.q();
        builder.s(YFP.O(-746115738));
        NUh linkInfo = NUh.O(linkFieldCode);
        // One of two fixed tokens is chosen by the parsed link info's U flag, as AutoUpdate does
        // for shapes below.
        builder.y(linkInfo.U() ? YFP.O(-746106433) : YFP.O(-746106373));
        // The result format is written if the parsed format is not the enum default, or if MN.a
        // matches the field code against a fixed string; in that second case a default format may
        // still produce no output.
        if (linkInfo.p() != default(RUe) || MN.a(linkFieldCode, YFP.O(-746572681), false))
        {
            RtfOleObjectWriter.WriteResultFormat(builder, linkInfo.p());
        }
        builder.z(YFP.O(-746147749), linkInfo.Y());
        if (field.L() != null)
        {
            // Field-based object data carries the ProgId and field storage but never presentation
            // bytes.
            RtfOleObjectWriter.WriteObjectData(builder, new aCJ(linkInfo.Y(), field.L(), (byte[])null));
        }
        builder.s(YFP.O(-746115765));
    }

    internal static void WriteLinkedObjectEnd(SCi writer)
    {
        writer.q().I();
        writer.q().I();
    }

    internal static void WriteOleObject(SCi writer, ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Drawing.OleFormat oleFormat = shape.OleFormat;
        ZCQ builder = writer.q();
        builder.s(YFP.O(-746115738));
        // The shape's aK flag takes precedence over link status when choosing the leading token.
        if (shape.aK())
        {
            builder.y(YFP.O(-746106379));
        }
        else if (oleFormat.IsLink)
        {
            builder.y(oleFormat.AutoUpdate ? YFP.O(-746106433) : YFP.O(-746106373));
        }
        else
        {
            builder.y(YFP.O(-746147787));
        }
        if (oleFormat.IsLink)
        {
            RtfOleObjectWriter.WriteResultFormat(builder, oleFormat.V());
        }
        builder.f(YFP.O(-746106469), Ru.E(shape.Width));
        builder.f(YFP.O(-746106481), Ru.E(shape.Height));
        builder.z(YFP.O(-746147749), oleFormat.ProgId);
        PUe oleData = oleFormat.g();
        // Embedded storage wins when present and shape.u() is false; otherwise a link falls back
        // to HCJ data, and an embedded object without data writes no object data at all.
        if (oleData != null && !shape.u())
        {
            vN storage = writer.P().n.u(GCJ.q(oleData));
            RtfOleObjectWriter.WriteObjectData(builder, new aCJ(oleFormat.ProgId, storage, RtfOleObjectWriter.GetPresentationData(shape)));
        }
        else if (oleFormat.IsLink)
        {
            RtfOleObjectWriter.WriteObjectData(builder, new HCJ(oleFormat, RtfOleObjectWriter.GetPresentationData(shape)));
        }
        builder.s(YFP.O(-746115765));
        builder.T();
        writer.h().u(shape.L(0), true);
        sCi shapeWriter = new sCi(writer, shape);
        shapeWriter.K(true, false, vUy.Custom);
        builder.K();
        builder.I();
        builder.I();
    }

    private static void WriteResultFormat(ZCQ builder, RUe format)
    {
        switch (format)
        {
            case RUe.Bitmap:
                builder.y(YFP.O(-746106390));
                break;
            case RUe.Text:
                builder.y(YFP.O(-746106407));
                break;
            case RUe.Html:
                builder.y(YFP.O(-746106509));
                break;
            case RUe.Rtf:
                builder.y(YFP.O(-746106424));
                break;
            case RUe.Picture:
                builder.y(YFP.O(-746106541));
                break;
        }
    }

    /// <summary>
    /// A null object writes nothing; otherwise the object serializes itself into memory and the
    /// whole buffer is passed to G at once.
    /// </summary>
    private static void WriteObjectData(ZCQ builder, QCJ objectData)
    {
        if (objectData != null)
        {
            builder.s(YFP.O(-746147781));
            builder.N();
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            objectData.QCJiFt(new System.IO.BinaryWriter(stream));
            builder.G(stream.ToArray());
            builder.I();
        }
    }

    /// <summary>
    /// Presentation bytes exist only for a WMF image, or for an EMF image when OleFormat.O() is
    /// true; every other case, including a null shape or image, returns null.
    /// </summary>
    private static byte[] GetPresentationData(ZenbeMex.Drawing.Shape shape)
    {
        if (shape == null)
        {
            return null;
        }
        ZenbeMex.Drawing.ImageData imageData = shape.ImageData;
        if (imageData == null || !imageData.b())
        {
            return null;
        }
        if (imageData.ImageType == ZenbeMex.Drawing.ImageType.Wmf)
        {
            return c7.a3(imageData.ImageBytes);
        }
        if (shape.OleFormat.O() && imageData.ImageType == ZenbeMex.Drawing.ImageType.Emf)
        {
            return c7.q3(imageData.ImageSize.WidthPixels, imageData.ImageSize.HeightPixels);
        }
        return null;
    }
}

internal static class RtfFontAltNameWriter
{
    internal static void WriteAltName(ZenbeMex.Fonts.FontInfo fontInfo, kUR writer, ZenbeMex.SaveFormat saveFormat)
    {
        // Nothing is written unless MN.t accepts the alternate name.
        if (MN.t(fontInfo.AltName))
        {
            string altName = fontInfo.AltName;
            if (altName.Contains(YFP.O(-745991390)))
            {
                // The name is cut at the first ordinal match of the separator; a separator found
                // at index 5 keeps the first five characters.
                altName = altName.Substring(0, altName.IndexOf(YFP.O(-745991390), System.StringComparison.Ordinal));
            }
            writer.B(YFP.O(-746522527), altName);
        }
    }
}
