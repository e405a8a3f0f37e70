/*
 * Converts a BarcodeElementModel to and from a JSON object with Newtonsoft.Json. When reading, the
 * serializer first fills the members it can map. Rotation, barcode type and QR version are then
 * parsed by hand from their string fields. When writing, a JObject is built with the geometry
 * stored as strings, and rotation and version are added only when they carry a value.
 */
using System;
using Aspose.OMR;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal sealed class BarcodeElementJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(BarcodeElementModel).Equals(objectType);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        JToken jObj = JToken.Load(reader);
        // Any token that is not an object, such as null, an array or a scalar, gives null instead
        // of an exception.
        if (jObj.Type != JTokenType.Object || !(jObj is JObject jsonObj))
        {
            return null;
        }
        
        BarcodeElementModel barcodeConfig = new BarcodeElementModel();
        // Fills every member the serializer can map from the same JSON object. Rotation is always
        // set again below from RotationAngleDeg, so anything Populate gave it is replaced.
        serializer.Populate(jsonObj.CreateReader(), barcodeConfig as OmrElement);
        string? rotatestr = jsonObj.GetValue("RotationAngleDeg")?.Value<string>();
        // A missing, blank or non-integer angle is stored as int.MinValue, which WriteJson treats
        // as "no rotation". For example, "90" gives 90 and "abc" gives int.MinValue.
        if (!string.IsNullOrWhiteSpace(rotatestr) && int.TryParse(rotatestr, out int angle))
        {
            barcodeConfig.RotationAngle = angle;
        }
        else
        {
            barcodeConfig.RotationAngle = int.MinValue;
        }
        string? type = jsonObj.GetValue("Type")?.Value<string>();

        if (!string.IsNullOrWhiteSpace(type))
        {
            // Enum.Parse accepts a BarcodeType member name or a numeric string and throws
            // ArgumentException for any other text. A blank Type keeps the model's existing
            // barcode type.
            barcodeConfig.BarcodeType = (BarcodeType)Enum.Parse(typeof(BarcodeType), type);
        }
        
        string? qr = jsonObj.GetValue("Version")?.Value<string>();
        // Only QR barcodes with a non-blank Version go on; every other case returns here and
        // leaves QrVersion untouched.
        if (barcodeConfig.BarcodeType != BarcodeType.QR || string.IsNullOrWhiteSpace(qr))
        {
            return barcodeConfig;
        }
        
        if (int.TryParse(qr, out int result))
        {
            barcodeConfig.QrVersion = (QRVersion)result;
        }
        
        // Enum.Parse resolves either a member name or a numeric string such as "5", and throws on
        // an unknown name.
        barcodeConfig.QrVersion = (QRVersion)Enum.Parse(typeof(QRVersion), qr);
        
        return barcodeConfig;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        BarcodeElementModel? barcodeConfig = value as BarcodeElementModel;
        JObject barcodeObj = new JObject();
        barcodeObj[ConstantsHolder.JSON_TYPE] = barcodeConfig.Type;
        barcodeObj[ConstantsHolder.JSON_NAME] = barcodeConfig.Name;
        // Width, Height, Top and Left are written as their ToString() text, not as JSON numbers.
        barcodeObj[nameof(BarcodeElementModel.Width)] = barcodeConfig.Width.ToString();
        barcodeObj[nameof(BarcodeElementModel.Height)] = barcodeConfig.Height.ToString();
        barcodeObj[nameof(BarcodeElementModel.Top)] = barcodeConfig.Top.ToString();
        barcodeObj[nameof(BarcodeElementModel.Left)] = barcodeConfig.Left.ToString();
        barcodeObj["Type"] = barcodeConfig.BarcodeType.ToString();
        // Both zero and the int.MinValue sentinel mean no rotation, so RotationAngleDeg is left
        // out of the output.
        if (barcodeConfig.RotationAngle != 0 && barcodeConfig.RotationAngle != int.MinValue)
        {
            barcodeObj["RotationAngleDeg"] = barcodeConfig.RotationAngle.ToString();
        }
        
        // Version is written as the enum's integer value, and only when the barcode is QR and a
        // version is set.
        if (barcodeConfig.QrVersion.HasValue && barcodeConfig.BarcodeType == BarcodeType.QR)
        {
            barcodeObj["Version"] = (int)barcodeConfig.QrVersion.Value;
        }
        else
        {
            barcodeObj.Remove("Version");
        }
        barcodeObj.WriteTo(writer);
    }
}
