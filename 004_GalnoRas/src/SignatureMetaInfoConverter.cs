/*
 * Deserializes signature meta information from JSON, choosing the concrete SignatureMetaInfo
 * subclass from the signature type that bdhy reads out of the JSON object. Writing JSON is not
 * supported.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class SignatureMetaInfoConverter : TypedJsonConverter<SignatureMetaInfo>
{
    protected override SignatureMetaInfo CreateObject(Type type, JObject jObject)
    {
        SignatureMetaInfo result = null;
        // Stamp shares ImageSignatureMetaInfo with Image. Metadata, and any type not listed here,
        // leaves the result null.
        switch (bdhy(jObject))
        {
            case SignatureType.Text:
                result = new TextSignatureMetaInfo();
                break;
            case SignatureType.Image:
                result = new ImageSignatureMetaInfo();
                break;
            case SignatureType.Digital:
                result = new DigitalSignatureMetaInfo();
                break;
            case SignatureType.Barcode:
                result = new BarcodeSignatureMetaInfo();
                break;
            case SignatureType.QrCode:
                result = new QRCodeSignatureMetaInfo();
                break;
            case SignatureType.Stamp:
                result = new ImageSignatureMetaInfo();
                break;
            case SignatureType.FormField:
                result = new FormFieldSignatureMetaInfo();
                break;
            case SignatureType.Metadata:
                break;
        }
        return result;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Throws for every value, so this converter can only be used for reading.
        throw new NotSupportedException();
    }
}
