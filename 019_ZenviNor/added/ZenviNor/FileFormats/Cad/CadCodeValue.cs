namespace ZenviNor.FileFormats.Cad
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One group code of a drawing file and the text of its value, read as the type the code holds.
    /// </summary>
    [ComVisible(false)]
    public class CadCodeValue
    {
        public CadCodeValue(int code, string value)
        {
            Code = code;
            Value = value;
        }

        public int Code { get; set; }

        public string Value { get; set; }

        public CadEntityAttribute Attribute
        {
            get { return (CadEntityAttribute)Code; }
        }

        public string GetStringValue()
        {
            return Value;
        }

        public double GetDoubleValue()
        {
            return double.Parse(Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public short GetShortValue()
        {
            return short.Parse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public int GetIntValue()
        {
            return int.Parse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public long GetLongValue()
        {
            return long.Parse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A flag is written as an integer: any value but zero is true.
        /// </summary>
        public bool GetBoolValue()
        {
            return GetIntValue() != 0;
        }

        /// <summary>
        /// Binary chunks are written as hexadecimal text, two digits a byte.
        /// </summary>
        public byte[] GetBinaryData()
        {
            string text = Value.Trim();
            byte[] data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            return data;
        }
    }
}
