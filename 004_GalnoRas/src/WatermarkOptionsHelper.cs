/*
 * Helpers for text watermark signing. They convert between a rotation angle and a watermark
 * layout, and check whether options or meta info ask for a native watermark. They also copy a
 * document into a memory stream, loading it with the password from the load options if one is set
 * and saving it in the format those options map to.
 */
using System;
using System.IO;

internal sealed class WatermarkOptionsHelper {
    internal static ZenbeMex.WatermarkLayout ToWatermarkLayout(int angle) {
        // Any non-zero angle gives Diagonal, and Diagonal maps back to 315. So 45 becomes Diagonal
        // and then 315; only 0 and 315 round-trip.
        if (angle == 0) {
            return ZenbeMex.WatermarkLayout.Horizontal;
        }
        return ZenbeMex.WatermarkLayout.Diagonal;
    }
    internal static int ToLayoutValue(ZenbeMex.WatermarkLayout layout) {
        if (layout == ZenbeMex.WatermarkLayout.Diagonal) {
            return 315;
        }
        return 0;
    }
    public static bool IsNativeWatermark(GalnoRas.Signature.Options.TextSignOptions options) {
        if (options.Native) {
            return options.SignatureImplementation == GalnoRas.Signature.Domain.TextSignatureImplementation.Watermark;
        }
        return false;
    }
    public static bool IsNativeWatermarkInfo(GalnoRas.Signature.Domain.Signatures.MetaInfo.TextSignatureMetaInfo metaInfo) {
        if (metaInfo.Native) {
            return metaInfo.SignatureImplementation == GalnoRas.Signature.Domain.TextSignatureImplementation.Watermark;
        }
        return false;
    }
    public static ZenbeMex.WatermarkType GetWatermarkType(ZenbeMex.Document document) {
        try {
            // An exception while reading the watermark is reported as None, the same as a missing
            // document or watermark.
            return document?.Watermark?.Type ?? ZenbeMex.WatermarkType.None;
        } catch (Exception) {
            return ZenbeMex.WatermarkType.None;
        }
    }
    public static Stream ConvertStream(Stream source, GalnoRas.Signature.Options.LoadOptions loadOptions) {
        var stream = new MemoryStream();
        var saveOptions = CreateSaveOptions(loadOptions);
        ZenbeMex.Document document;
        // Null options or an empty password load the document without load options.
        if (string.IsNullOrEmpty(loadOptions?.Password)) {
            document = new ZenbeMex.Document(source);
        } else {
            document = new ZenbeMex.Document(source, new ZenbeMex.Loading.LoadOptions(loadOptions?.Password));
        }
        document.Save(stream, saveOptions);
        // The stream is rewound so the caller reads the saved document from its start.
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }
    public static ZenbeMex.Saving.SaveOptions CreateSaveOptions(GalnoRas.Signature.Options.LoadOptions loadOptions) {
        // Docx is used when there are no options. Otherwise the format comes from the options,
        // with the encryption flag set only when the password is non-empty.
        var saveFormat = ZenbeMex.SaveFormat.Docx;
        string password = null;
        if (loadOptions != null) {
            password = loadOptions.Password;
            bool hasEncryption = !string.IsNullOrEmpty(password);
            saveFormat = GalnoRas.Signature.Options.WordProcessingSaveOptions.MapLoadFormat(loadOptions, hasEncryption);
        }
        return DocumentSignatureSaver.CreateSaveOptions(saveFormat, password);
    }
}
