/*
 * Holds one image metadata tag as a numeric id plus a .NET value, and converts between that value
 * and the raw byte form used by a GDI+ PropertyItem. There are two ways in. A public id/value pair
 * is normalized through ImageMetadataConverter.NormalizeValue. An existing PropertyItem has its
 * bytes copied, its name and description looked up in ExifTagTable, and its value rebuilt by
 * MetadataValueReader. The TryEncode methods each match one CLR type and, on a match, set Size,
 * the Exif data type and the raw bytes together, so those three fields always describe the same
 * encoding. FillPropertyItem re-runs normalization on the current value before writing those
 * fields back into a PropertyItem, and the typed conversions all delegate to
 * ImageMetadataConverter.
 */
using System;
using System.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// The image Exif/IPTC/GPS data class
    /// </summary>
    [ComVisible(false)]
    public sealed class ImageMetadataSignature : MetadataSignature
    {
        /// <summary>
        /// Shared by every instance and written only by the static constructor through
        /// SetDefaultText; callers read it through GetDefaultText.
        /// </summary>
        private static string _defaultText;

        /// <summary>
        /// Shared, type-wide default read through GetDefaultType; like the text default, it is
        /// assigned once by the static constructor.
        /// </summary>
        private static short _defaultType;

        /// <summary>
        /// Runs before the type is first used, so GetDefaultText and GetDefaultType never return
        /// the fields' uninitialized defaults.
        /// </summary>
        static ImageMetadataSignature()
        {
            SetDefaultText("");
            SetDefaultType(6);
        }

        /// <summary>
        /// Gets Id.
        /// </summary>
        public ushort Id { get; set; }

        /// <summary>
        /// Gets Size in octets
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Intialize ImageMetadataSignature class with id and value
        /// </summary>
        /// <param name="id">PropertyItem Id</param>
        /// <param name="value">Value type depend on type</param>
        public ImageMetadataSignature(ushort id, object value)
            : base(string.Format("0x{0}", id.ToString("X4")), null)
        {
            // Id is assigned before SetValue because the normalizer receives this instance and can
            // read it. The base name comes from the id as "0x" plus four uppercase hex digits; for
            // example, id 271 gives "0x010F".
            Id = id;
            // Preset data type. If value is null, SetValue never calls the normalizer, so a
            // null-valued signature keeps SByte with no raw data and Size 0.
            _dataType = ExifDataType.SByte;
            SetValue(value);
        }

        internal ImageMetadataSignature(ushort id, string signName, string description, SignatureSettings signatureSettings)
            : this(id, null)
        {
            // Replaces the hex name that the chained constructor built from the id.
            Name = signName;
            Description = description;
            // Applied last, after the chained constructor has already set a null value.
            SetSettings(signatureSettings);
        }

        internal ImageMetadataSignature(PropertyItem propertyItem, SignatureSettings signatureSettings)
            : this((ushort)propertyItem.Id, null)
        {
            // Kept so later code can reach the source item through GetPropertyItem.
            _propertyItem = propertyItem;
            // The buffer is sized from Len, not from Value's length. Array.CopyTo throws
            // ArgumentException if Value holds more bytes than Len.
            _rawdata = new byte[propertyItem.Len];

            // GetRawData returns the buffer assigned just above, so the item's bytes are copied
            // into this instance's own array rather than shared with it.
            propertyItem.Value.CopyTo(GetRawData(), 0);
            Size = propertyItem.Len;
            _encodedText = string.Empty;

            // For an unknown tag id the lookup returns null, so the "0x…" name stays and
            // Description stays null.
            var knownSignature = ExifTagTable.FindTag(Id);
            if (knownSignature != null)
            {
                Name = knownSignature.Name;
                Description = knownSignature.Description;
            }

            // Called only after the property item, raw bytes and Size are in place, so the reader
            // sees this instance's complete byte state.
            object rvalue = MetadataValueReader.RestoreSignatureValue(this, propertyItem);

            if (rvalue != null)
            {
                // Assigned straight to FValue instead of through SetValue, so the bytes and Size
                // copied from the item are not re-encoded. A null result leaves FValue null, as
                // set by the chained constructor.
                FValue = rvalue;
            }

            SetSettings(signatureSettings);
        }

        internal void SetSize(int value)
        {
            Size = value;
        }

        internal static string GetDefaultText()
        {
            return _defaultText;
        }

        private static void SetDefaultText(string value)
        {
            _defaultText = value;
        }

        internal static short GetDefaultType()
        {
            return _defaultType;
        }

        private static void SetDefaultType(short value)
        {
            _defaultType = value;
        }

        private Version2 _valueCodec;

        private Ratio2 _tagInfo;

        private ExifDataType _dataType;

        private string _encodedText;

        private PropertyItem _propertyItem;

        /// <summary>
        /// Raw bytes of signature
        /// </summary>
        private byte[] _rawdata;

        internal Version2 GetValueCodec()
        {
            return _valueCodec;
        }

        internal void SetValueCodec(Version2 value)
        {
            _valueCodec = value;
        }

        internal Ratio2 GetTagInfo()
        {
            return _tagInfo;
        }

        internal void SetTagInfo(Ratio2 value)
        {
            _tagInfo = value;
        }

        internal ExifDataType GetDataType()
        {
            return _dataType;
        }

        internal void SetDataType(ExifDataType value)
        {
            _dataType = value;
        }

        internal string GetEncodedText()
        {
            return _encodedText;
        }

        internal void SetEncodedText(string value)
        {
            _encodedText = value;
        }

        internal byte[] GetRawData()
        {
            return _rawdata;
        }

        internal void SetRawData(byte[] value)
        {
            _rawdata = value;
        }

        internal PropertyItem GetPropertyItem()
        {
            return _propertyItem;
        }

        internal void SetPropertyItem(PropertyItem value)
        {
            _propertyItem = value;
        }

        /// <summary>
        /// Tests value against the raw byte count and returns false when there is no buffer. It
        /// returns true when value is at most Length: with 4 bytes, value 4 gives 4 &gt; 3, which
        /// is true, and value 5 gives 4 &gt; 4, which is false. Value 0 returns true even for an
        /// empty array.
        /// </summary>
        internal bool IsIndexInRange(int value)
        {
            if (_rawdata != null)
            {
                return _rawdata.Length > value - 1;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Base equality is checked first; two signatures are equal only if that passes and
            // both are ImageMetadataSignature instances with the same Id.
            var result = base.Equals(obj);

            if (result)
            {
                var other = obj as ImageMetadataSignature;

                result = other != null ? this.Id == other.Id : false;
            }

            return result;
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Uses only the base hash. That stays consistent with Equals, because objects that
            // Equals reports as equal already satisfy base equality.
            return base.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of this signature.
        /// </summary>
        /// <returns>Copy of this signature.</returns>
        public override object Clone()
        {
            // Only Id and Value are carried over, and the value is normalized again. Name,
            // Description, settings and the source PropertyItem are not copied.
            return new ImageMetadataSignature(Id, Value);
        }

        /// <summary>
        /// Creates a copy of this signature with the given value.
        /// </summary>
        /// <param name="value">Value of the copy.</param>
        /// <returns>Copy of this signature.</returns>
        public override MetadataSignature Clone(object value)
        {
            // Builds a new instance through the public constructor, so the supplied value goes
            // through the same normalization as a freshly created signature.
            return new ImageMetadataSignature(Id, value);
        }

        protected override void SetValue(object value)
        {
            // Assigned before the null check so that setting null clears the value; a non-null
            // value is then replaced by its normalized form.
            FValue = value;
            if (value != null)
            {
                FValue = ImageMetadataConverter.NormalizeValue(this, value);
            }
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to bool
        /// </summary>
        /// <returns>bool</returns>
        public override bool ToBoolean()
        {
            return ImageMetadataConverter.ToBoolean(this);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to integer.
        /// </summary>
        /// <returns>Integer</returns>
        public override int ToInteger()
        {
            return ImageMetadataConverter.ToInteger(this);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to long.
        /// </summary>
        /// <returns>long</returns>
        public long ToLong()
        {
            return ImageMetadataConverter.ToLong(this);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to single.
        /// </summary>
        /// <returns>Float</returns>
        public override float ToSingle()
        {
            // Overloads without a provider use DefaultCulture from this instance's settings, and
            // each then delegates to the provider overload.
            return ToSingle(GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to single.
        /// </summary>
        /// <param name="provider">ImageSignatureInfo</param>
        /// <returns>Float</returns>
        public override float ToSingle(IFormatProvider provider)
        {
            return ImageMetadataConverter.ToSingle(this, provider);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to double.
        /// </summary>
        /// <returns>Double</returns>
        public override double ToDouble()
        {
            return ToDouble(GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to double.
        /// </summary>
        /// <param name="provider">ImageSignatureInfo provider</param>
        /// <returns>Double</returns>
        public override double ToDouble(IFormatProvider provider)
        {
            return ImageMetadataConverter.ToDouble(this, provider);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to decimal.
        /// </summary>
        /// <returns>Decimal</returns>
        public override decimal ToDecimal()
        {
            return ToDecimal(GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to decimal.
        /// </summary>
        /// <param name="provider">ImageSignatureInfo provider</param>
        /// <returns>Decimal</returns>
        public override decimal ToDecimal(IFormatProvider provider)
        {
            return ImageMetadataConverter.ToDecimal(this, provider);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to datetime value.
        /// </summary>
        /// <returns>DateTime</returns>
        public override DateTime ToDateTime()
        {
            return ToDateTime(GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Convert this ImageSignatureInfo to datetime value.
        /// </summary>
        /// <param name="provider">ImageSignatureInfo provider</param>
        /// <returns>DateTime</returns>
        public override DateTime ToDateTime(IFormatProvider provider)
        {
            return ImageMetadataConverter.ToDateTime(this, provider);
        }

        /// <summary>
        /// Gets a string representation of this ImageSignatureInfo instance.
        /// </summary>
        /// <returns>String representation of this ImageSignatureInfo instance</returns>
        public override string ToString()
        {
            // Formatting of the value is left entirely to ImageMetadataConverter.
            return ImageMetadataConverter.ToText(this);
        }

        /// <summary>
        /// Gets a string representation of this ImageSignatureInfo instance.
        /// </summary>
        /// <param name="format">Format string.</param>
        /// <returns>String representation of this ImageSignatureInfo instance</returns>
        public override string ToString(string format)
        {
            return ToString(format, GetSettings().DefaultCulture);
        }

        /// <summary>
        /// Gets a string representation of this ImageSignatureInfo instance.
        /// </summary>
        /// <param name="format">Format string.</param>
        /// <param name="provider">Culture info object.</param>
        /// <returns>String representation of this ImageSignatureInfo instance</returns>
        public override string ToString(string format, IFormatProvider provider)
        {
            return ImageMetadataConverter.FormatText(this, format, provider);
        }

        internal PropertyItem FillPropertyItem(PropertyItem gdiitem)
        {
            // Re-normalizes the current value so Size, data type and raw bytes reflect it before
            // they are copied out; without this call, stale bytes from construction could be
            // written.
            SetValue(FValue);

            gdiitem.Id = Id;
            gdiitem.Len = Size;

            // The Exif data type enum is cast to short because PropertyItem.Type is a short.
            gdiitem.Type = (short)this._dataType;
            // Gives the item the same array reference, so later changes to the bytes through
            // either object show in both.
            gdiitem.Value = this._rawdata;

            // The item passed in is modified in place and returned for chaining.
            return gdiitem;
        }

        /// <summary>
        /// The return value only says whether the type matched; on a miss nothing is changed. A
        /// bool is stored as one byte, 1 for true and 0 for false.
        /// </summary>
        internal bool TryEncodeBool(object value)
        {
            var retValue = value is bool;
            if (value is bool)
            {
                Size = 1;

                _dataType = ExifDataType.Byte;
                _rawdata = new byte[Size];
                _rawdata[0] = (bool)value ? (byte)1 : (byte)0;
            }

            return retValue;
        }

        internal bool TryEncodeByte(object value)
        {
            var retValue = value is byte;
            if (value is byte)
            {
                Size = 1;

                _dataType = ExifDataType.Byte;
                _rawdata = new byte[Size];
                _rawdata[0] = (byte)value;
            }

            return retValue;
        }

        /// <summary>
        /// BitConverter writes the platform's byte order, so short 258 gives {2, 1} on a
        /// little-endian machine.
        /// </summary>
        internal bool TryEncodeShort(object value)
        {
            var retValue = value is short;
            if (value is short)
            {
                Size = 2;

                _dataType = ExifDataType.Short;
                _rawdata = BitConverter.GetBytes((short)value);
            }

            return retValue;
        }

        /// <summary>
        /// ushort uses the same 2-byte Short encoding as short, so the signedness is not kept in
        /// the data type.
        /// </summary>
        internal bool TryEncodeUShort(object value)
        {
            var retValue = value is ushort;
            if (value is ushort)
            {
                Size = 2;

                _dataType = ExifDataType.Short;
                _rawdata = BitConverter.GetBytes((ushort)value);
            }

            return retValue;
        }

        /// <summary>
        /// Both int and uint are stored as 4 bytes with the Undefined data type.
        /// </summary>
        internal bool TryEncodeInt(object value)
        {
            var retValue = value is int;
            if (value is int)
            {
                Size = 4;
                _dataType = ExifDataType.Undefined;
                _rawdata = BitConverter.GetBytes((int)value);
            }

            return retValue;
        }

        internal bool TryEncodeUInt(object value)
        {
            var retValue = value is uint;
            if (value is uint)
            {
                Size = 4;
                _dataType = ExifDataType.Undefined;
                _rawdata = BitConverter.GetBytes((uint)value);
            }

            return retValue;
        }

        /// <summary>
        /// Eight-byte integers are stored as plain bytes with the Byte data type, as are float,
        /// double, decimal and DateTime below.
        /// </summary>
        internal bool TryEncodeLong(object value)
        {
            var retValue = value is long;
            if (value is long)
            {
                Size = 8;
                _dataType = ExifDataType.Byte;
                _rawdata = BitConverter.GetBytes((long)value);
            }

            return retValue;
        }

        internal bool TryEncodeULong(object value)
        {
            var retValue = value is ulong;
            if (value is ulong)
            {
                Size = 8;
                _dataType = ExifDataType.Byte;
                _rawdata = BitConverter.GetBytes((ulong)value);
            }

            return retValue;
        }

        /// <summary>
        /// A float is stored as its 4-byte IEEE 754 single-precision bit pattern.
        /// </summary>
        internal bool TryEncodeFloat(object value)
        {
            var retValue = value is float;
            if (value is float)
            {
                Size = 4;
                _dataType = ExifDataType.Byte;
                _rawdata = BitConverter.GetBytes((float)value);
            }

            return retValue;
        }

        internal bool TryEncodeDouble(object value)
        {
            var retValue = value is double;
            if (value is double)
            {
                Size = 8;
                _dataType = ExifDataType.Byte;
                _rawdata = BitConverter.GetBytes((double)value);
            }

            return retValue;
        }

        /// <summary>
        /// Sixteen bytes produced by DecimalConverter.DecimalToBytes.
        /// </summary>
        internal bool TryEncodeDecimal(object value)
        {
            var retValue = value is decimal;
            if (value is decimal)
            {
                Size = 16;
                _dataType = ExifDataType.Byte;
                _rawdata = DecimalConverter.DecimalToBytes((decimal)value);
            }

            return retValue;
        }

        /// <summary>
        /// Only Ticks is stored, so DateTime.Kind is not part of the 8 bytes.
        /// </summary>
        internal bool TryEncodeDateTime(object value)
        {
            var retValue = value is DateTime;
            if (value is DateTime)
            {
                var tdt = (DateTime)value;

                Size = 8;
                _dataType = ExifDataType.Byte;
                // Goes through SetRawData, which assigns the same field the other encoders write
                // directly.
                SetRawData(BitConverter.GetBytes(tdt.Ticks));
            }

            return retValue;
        }

        internal bool TryEncodeString(object value)
        {
            // "is string" is already false for null, so a null value reports no match.
            var retValue = value is string;

            if (value is string && value != null)
            {
                EncodeString(value);
            }

            return retValue;
        }

        /// <summary>
        /// Catch-all encoder: any non-null value, whatever its type, is encoded as text through
        /// EncodeString; null returns false and leaves the state unchanged.
        /// </summary>
        internal bool TryEncodeNonNull(object value)
        {
            var retValue = value != null;
            if (retValue)
            {
                retValue = value != null;
                if (retValue)
                {
                    EncodeString(value);
                }
            }
            return retValue;
        }

        /// <summary>
        /// The text comes from EncryptValue(value), and Size is its length plus one for a
        /// terminating zero. For example, "abc" gives Size 4 and the bytes 'a', 'b', 'c', 0.
        /// Encoding.ASCII turns non-ASCII characters into '?'.
        /// </summary>
        internal void EncodeString(object value)
        {
            var textValue = EncryptValue(value);
            Size = textValue.Length + 1;
            _dataType = ExifDataType.Ascii;

            _rawdata = new byte[Size];
            Encoding.ASCII.GetBytes(textValue).CopyTo(_rawdata, 0);
            // Keeps the last byte as the zero terminator that the extra byte in Size reserves.
            _rawdata[Size - 1] = 0;
        }

    }
}
