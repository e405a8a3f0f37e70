/*
 * Describes a barcode element read from JSON, QR with automatic version by default; only the
 * alignment goes through the DefaultSetter, with Center supplied as its fallback.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements
{
    public class BarcodeConfig : BaseConfig
    {
        /// <summary>
        /// Per-instance marker equal to int.MinValue, the same value the constructor gives
        /// RotationAngle.
        /// </summary>
        internal int unsetValue = int.MinValue;

        public BarcodeConfig()
        {
            Name = string.Empty;
            Value = string.Empty;
            BarcodeType = BarcodeType.QR;
            BarcodeQRVersion = QRVersion.Auto;
            DrawCodetext = false;
            // Chained assignment sets both Y and Height to -1; with X also -1, any position or
            // height missing from the JSON stays at -1 after deserialization.
            Y = Height = -1;
            X = -1;
            RotationAngle = int.MinValue;
        }

        [JsonProperty("name")]
        public override string Name { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("barcode_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BarcodeType BarcodeType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("qr_version")]
        public QRVersion BarcodeQRVersion { get; set; }

        [JsonProperty("align")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlignmentEnum Align { get; set; }
        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("codetext")]
        public bool DrawCodetext { get; set; }
        
        /// <summary>
        /// Keys here are upper-case X and Y, while CompositeGridConfig uses lower-case x and y.
        /// </summary>
        [JsonProperty("X")]
        public int X { get; set; }
        [JsonProperty("Y")]
        public int Y { get; set; }

        [JsonProperty("rotation_angle")]
        public int RotationAngle { get; set; }

        [JsonProperty("element_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type { get; set; } = ConfigType.Barcode;

        internal override void SetDefaultValues(DefaultSetter r)
        {
            Align = r.AlignmentOrDefault(Align, AlignmentEnum.Center);
        }
    }
}
