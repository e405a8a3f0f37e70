namespace ZenviNor.FileFormats.Cad.CadObjects.Field
{
    using ZenviNor.FileFormats.Cad.CadConsts;

    /// <summary>
    /// One evaluated value entry of a field. Optional numbers use in-range markers (int.MinValue,
    /// double.NaN), and the properties turn these into null.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadFieldData
    {
        private string attribute001 = null;
        private string attribute300 = null;
        private string attribute302 = null;
        /// <summary>
        /// int.MinValue marks "not set" for this field and for longValue, attribute93 and
        /// attribute94. A stored int.MinValue therefore reads back as null.
        /// </summary>
        private int binaryDataBufferSize = int.MinValue;
        private string attribute304 = null;
        /// <summary>
        /// NaN marks "not set". Any NaN assigned, however produced, reads back as null.
        /// </summary>
        private double doubleValue = double.NaN;
        private int longValue = int.MinValue;
        private int attribute93 = int.MinValue;
        private int attribute94 = int.MinValue;
        /// <summary>
        /// Starts as "" from the constructor, not null. ReadFieldData assigns it from group code 7.
        /// </summary>
        private string evaluatedCacheKeyString;
        private byte[] binaryData;
        private string valueId;
        private int fieldValueDataType;
        private string fieldDataKeyString;

        /// <summary>
        /// Initializes a new instance of the CadFieldData class.
        /// </summary>
        public CadFieldData()
        {
            // A read entry without group code 7 keeps this "" unless a caller sets it.
            this.EvaluatedCacheKeyString = "";
            // The first 310 read passes this starting buffer to ExtractBinaryData.
            this.BinaryData = CadBinaryAttribute.EmptyBinaryData;
        }

        /// <summary>
        /// Gets or sets group code 1 (optional; if the Field Value Data Type is Text, this must appear) -
        /// This card is a duplicate of LONG_VALUE , included for backward compatibility. Any value that is returned is truncated to 255 characters.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad001, CadParameterType.Optional, "")]
        public string Attribute001
        {
            get 
            { 
                return this.attribute001; 
            }
            set 
            { 
                this.attribute001 = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 300 (optional; if the Field Value Data Type is Text, this must appear and can be repeated many times) -
        /// Text string of 255 characters + 256th character is 0 Returns the evaluated fields alternative representation.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad300, CadParameterType.Optional, "")]
        public string Attribute300
        {
            get 
            { 
                return this.attribute300; 
            }
            set 
            { 
                this.attribute300 = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 302 (optional; if the Field Value Data Type is Text, this must appear and can be repeated many times) -
        /// Text string of 255 characters + 256th character is 0 Each code represents a single line of text to be retrieved.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad302, CadParameterType.Optional, "")]
        public string Attribute302
        {
            get 
            { 
                return this.attribute302; 
            }
            set 
            { 
                this.attribute302 = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 92 (optional; if the Field Value Data Type is Text, this must appear) -
        /// Here N is the number of lines of text that will come after group code V300value. Reads the number of lines of alternate text.
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad092, CadParameterType.Optional, "")]
        public int? BinaryDataBufferSize
        {
            get 
            { 
                if (this.binaryDataBufferSize == int.MinValue)
                {
                    return null;
                }

                return this.binaryDataBufferSize; 
            }
            set 
            { 
                this.binaryDataBufferSize = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 304 (optional; if the Field Value Data Type is Text, this must appear and can be repeated many times) -
        /// Contains the value of alternative text.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad304, CadParameterType.Optional, "")]
        public string Attribute304
        {
            get 
            { 
                return this.attribute304; 
            }
            set 
            { 
                this.attribute304 = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 7 (must have) - the evaluated cache key string.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad007, CadParameterType.MustHave, "")]
        public string EvaluatedCacheKeyString
        {
            get 
            { 
                return this.evaluatedCacheKeyString; 
            }
            set 
            { 
                this.evaluatedCacheKeyString = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 140 (optional; if the Field Value Data Type is double, this must appear) -
        /// Returns the evaluated field in the registered value type.In case of Date and Time, it holds a date string, for Double it is a figure
        /// and for Long it is a long value.
        /// </summary>
        [CadDoubleAttribute(CadEntityAttribute.Cad140, CadParameterType.Optional, "")]
        public double? DoubleValue
        {
            get 
            { 
                // IsNaN is required because NaN never compares equal to itself. A test like
                // doubleValue == double.NaN would never detect the marker.
                if (double.IsNaN(this.doubleValue))
                {
                    return null;
                }

                return this.doubleValue; 
            }
            set 
            { 
                // Null stores NaN. DoubleValue = double.NaN and DoubleValue = null therefore give
                // the same result.
                this.doubleValue = value.GetValueOrDefault(double.NaN); 
            }
        }

        /// <summary>
        /// Gets or sets group code 91 (optional; if the Field Value Data Type is Long, this must appear) -
        /// This card if not defined by default equals negative zero. If it is defined, it contains the long value of the field.
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad091, CadParameterType.Optional, "")]
        public int? LongValue
        {
            get 
            { 
                // LongValue stays null when code 91 is absent, even though the summary speaks of a
                // default.
                if (this.longValue == int.MinValue)
                {
                    return null;
                }

                return this.longValue; 
            }
            set 
            { 
                this.longValue = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 90 (must have) - Returns the evaluated field's evaluation result type.Possible values are always --
        /// - AcResultBuf::kRtNone = 5000
        /// - AcResultBuf::kRtLong = 5002
        /// - AcResultBuf::kRtDouble = 5003
        /// - AcResultBuf::kRtString = 5004
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad090, CadParameterType.MustHave, "")]
        public int FieldValueDataType
        {
            get 
            { 
                return this.fieldValueDataType; 
            }
            set 
            { 
                this.fieldValueDataType = value; 
            }
        }

        /// <summary>
        /// Gets or sets Field Data Key. Group code 6 (must have) - This is a GUID 36 characters + 1 terminating zero character,
        /// which uniquely identifies each numbered data entry. FieldDataKeyString is a GUID of 38 characters maximum.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad006, CadParameterType.MustHave, "")]
        public string FieldDataKeyString
        {
            get 
            { 
                return this.fieldDataKeyString; 
            }
            set 
            { 
                this.fieldDataKeyString = value; 
            }
        }

        /// <summary>
        /// Binary data.
        /// + Group code 310 (optional; if the Field Value Data Type is VLValueBuf, this must appear) - binary value
        /// + Group code 330 (optional; if the Field Value Data Type is Handle or ObjId, this must appear) - handle or object id
        /// + Group code 311 (optional; if the Field Value Data Type is Point3d, this must appear) - point x component
        /// + Group code 321 (optional; if the Field Value Data Type is Point3d, this must appear) - point y component
        /// + Group code 331 (optional; if the Field Value Data Type is Point3d, this must appear) - point z component
        /// + Group code 141 (optional; if the Field Value Data Type is Point2d, this must appear) - point x component
        /// + Group code 142 (optional; if the Field Value Data Type is Point2d, this must appear) - point y component
        /// + Group code 143 (optional; if the Field Value Data Type is Point3d, this must appear) - point z component
        /// + Group code 340 (optional; if the Field Value Data Type is Hard Pointer, this must appear) - hard pointer id
        /// + Group code 350 (optional; if the Field Value Data Type is Soft Ownership ID, this must appear) - soft ownership id
        /// + Group code 360 (optional; if the Field Value Data Type is Hard Ownership ID, this must appear) - hard ownership id
        /// + Group code 320 (optional; if the Field Value Data Type is Display String, this must appear) - display string
        /// + Group code 93 (optional; if the Field Value Data Type is Display String, this must appear) - size of read display string
        /// </summary>
        [CadBinaryAttribute(CadEntityAttribute.Cad310, CadParameterType.Optional, "")]
        public byte[] BinaryData
        {
            get 
            { 
                return this.binaryData; 
            }
            set 
            { 
                this.binaryData = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 330 (optional; if the Field Value Data Type is Handle or ObjId, this must appear) - handle or object id
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad330, CadParameterType.Optional, "")]
        public string ValueId
        {
            get 
            { 
                return this.valueId; 
            }
            set 
            { 
                this.valueId = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 93 (optional; if the Field Value Data Type is Display String, this must appear) - size of read display string
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad093, CadParameterType.Optional, "")]
        public int? Attribute93
        {
            get 
            { 
                if (this.attribute93 == int.MinValue)
                {
                    return null;
                }

                return this.attribute93; 
            }
            set 
            { 
                this.attribute93 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 94 (optional).
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad094, CadParameterType.Optional, "")]
        public int? Attribute94
        {
            get 
            { 
                if (this.attribute94 == int.MinValue)
                {
                    return null;
                }

                return this.attribute94; 
            }
            set 
            { 
                this.attribute94 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Reads one entry, starting at the pair already in hand. The codes are checked once each
        /// in a fixed order: 6, 7, 93, 90, 1, 91, 140, 330, 92, 310, 94, 300, 302, 304. A pair that
        /// arrives after its slot in the order is not taken. For example, with 6, 90, 93 in the
        /// stream, 6 and 90 are read and 93 is returned unread. The returned pair has not been
        /// consumed, and the caller continues from it.
        /// </summary>
        internal CadCodeValue ReadFieldData(CadCodeValue cadCodeValue, ICadFileFormatInfo stream)
        {
            #region open01
            if (cadCodeValue.Attribute == CadEntityAttribute.Cad006)
            {
                this.FieldDataKeyString = cadCodeValue.GetStringValue();
                // Each matched branch must fetch the next pair. Otherwise the next check would
                // test the same pair, and a later branch could never match.
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad007)
            {
                this.EvaluatedCacheKeyString = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }
            #endregion

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad093)
            {
                // At most one 93 is taken per call. A second 93 is handed back to the caller.
                this.Attribute93 = cadCodeValue.GetIntValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                // If 90 is absent, FieldValueDataType keeps its default of 0.
                this.FieldValueDataType = cadCodeValue.GetIntValue();
                cadCodeValue = stream.GetVersion();
            }

            #region evalue_resolve
            if (cadCodeValue.Attribute == CadEntityAttribute.Cad001)
            {
                this.Attribute001 = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }

            // The value codes 1, 91, 140, 330 are all optional and independent. An entry may fill
            // several, or none, without any check against FieldValueDataType.
            if (cadCodeValue.Attribute == CadEntityAttribute.Cad091)
            {
                this.LongValue = cadCodeValue.GetIntValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad140)
            {
                this.DoubleValue = cadCodeValue.GetDoubleValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad330)
            {
                this.ValueId = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad092)
            {
                // Code 92 is stored as a size only. It does not limit how much the 310 step reads.
                this.BinaryDataBufferSize = cadCodeValue.GetIntValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad310)
            {
                // The current buffer is passed in, so this step's result depends on it. Only one
                // 310 pair is taken per call, and any further 310 is returned unread.
                this.BinaryData = CadEntityVisitor2.ExtractBinaryData(this.BinaryData, cadCodeValue);
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad094)
            {
                this.Attribute94 = cadCodeValue.GetIntValue();
                cadCodeValue = stream.GetVersion();
            }
            #endregion

            #region close01
            // Only the first 300 is kept. A repeated 300 is returned to the caller, not appended.
            if (cadCodeValue.Attribute == CadEntityAttribute.Cad300)
            {
                this.Attribute300 = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }

            // Same one-per-call rule for 302, and below for 304.
            if (cadCodeValue.Attribute == CadEntityAttribute.Cad302)
            {
                this.Attribute302 = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }

            if (cadCodeValue.Attribute == CadEntityAttribute.Cad304)
            {
                this.Attribute304 = cadCodeValue.GetStringValue();
                cadCodeValue = stream.GetVersion();
            }
            #endregion

            // This pair is the first one the method did not consume. The caller must process it
            // rather than fetch a new one, or that pair is lost.
            return cadCodeValue;
        }
    }
}
