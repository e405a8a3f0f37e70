/*
 * Holds the settings of a barcode element in an OMR template: barcode type, optional QR version,
 * rotation angle and a type tag. The class-level attribute makes Json.NET read and write it
 * through BarcodeElementJsonConverter, and the property attributes give the JSON names and order.
 */
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

[JsonConverter(typeof(BarcodeElementJsonConverter))]
internal sealed class BarcodeElementModel : OmrElement
{
    private BarcodeType _barcodeType;

    private QRVersion? _qrVersion;

    private int _rotationAngle;

    /// <summary>
    /// The initial type tag comes from a resource lookup, and the overriding setter lets a reader
    /// replace it.
    /// </summary>
    private string _type = StringResolver.Lookup(-1098472217);

    internal BarcodeElementModel()
    {
        // RotationAngle starts at int.MinValue rather than 0, so an angle that was never set
        // differs from an explicit zero.
        RotationAngle = int.MinValue;
    }

    [JsonProperty("BarcodeType", Order = 7)]
    internal BarcodeType BarcodeType
    {
        get
        {
            return _barcodeType;
        }
        set
        {
            _barcodeType = value;
        }
    }

    [JsonProperty("QrVersion", Order = 8)]
    internal QRVersion? QrVersion
    {
        get
        {
            return _qrVersion;
        }
        set
        {
            _qrVersion = value;
        }
    }

    /// <summary>
    /// Under default serialization, DefaultValueHandling.Ignore drops a value of 0.
    /// </summary>
    [JsonProperty("RotationAngle", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    internal int RotationAngle
    {
        get
        {
            return _rotationAngle;
        }
        set
        {
            _rotationAngle = value;
        }
    }

    [JsonProperty("Type", Order = 1)]
    internal override string Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }
}
