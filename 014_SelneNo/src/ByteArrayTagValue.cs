    /// <summary>
    /// Stores a CAD tag value as raw bytes. The byte constructor copies the first length bytes of
    /// source into a new array, while the text constructor hands the text to the base and leaves
    /// the bytes null. The numeric getters read from offset 0 with BitConverter in the machine's
    /// byte order. Equality needs both matching byte content and a matching base comparison.
    /// </summary>
    [LabelAttribute]
    internal sealed class ByteArrayTagValue : CadEntityValue
    {
        private byte[] data;

        public ByteArrayTagValue(CadDxfCode code, int flags, byte[] source, int length) : base(code, flags, (string) null)
        {
            data = new byte[length];
            System.Buffer.BlockCopy(source, 0, data, 0, length);
        }

        public ByteArrayTagValue(CadDxfCode code, int flags, string text) : base(code, flags, text)
        {
            data = null;
        }

        public byte[] GetData()
        {
            return data;
        }

        public void SetData(byte[] value)
        {
            data = value;
        }

        public override byte[] AsBytes()
        {
            return data;
        }

        /// <summary>
        /// A nonzero first byte reads as true. Like the other getters, this needs data set and long
        /// enough for the type being read.
        /// </summary>
        public override bool AsBool()
        {
            return data[0] != 0;
        }

        public override short AsShort()
        {
            return System.BitConverter.ToInt16(data, 0);
        }

        public override int AsInt()
        {
            return System.BitConverter.ToInt32(data, 0);
        }

        public override long AsLong()
        {
            return System.BitConverter.ToInt64(data, 0);
        }

        public override double AsDouble()
        {
            return System.BitConverter.ToDouble(data, 0);
        }

        /// <summary>
        /// The cast throws InvalidCastException when value is not a ByteArrayTagValue.
        /// </summary>
        public override bool EqualsValue(CadEntityValue value)
        {
            ByteArrayTagValue other = (ByteArrayTagValue) value;
            return DataEquals(other) && base.EqualsValue(value);
        }

        /// <summary>
        /// Two null arrays match, while one null array or differing lengths do not; otherwise every
        /// byte must be equal.
        /// </summary>
        private bool DataEquals(ByteArrayTagValue other)
        {
            if (data == null && other.data == null)
            {
                return true;
            }

            if (data == null ^ other.data == null || data.Length != other.data.Length)
            {
                return false;
            }

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != other.data[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
