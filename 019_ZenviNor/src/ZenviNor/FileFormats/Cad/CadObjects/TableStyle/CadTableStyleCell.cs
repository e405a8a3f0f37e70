/*
 * Holds one cell's style settings for a table style and fills them in from a stream of code/value
 * pairs. Each property carries an attribute that pairs it with a numbered code and an Optional or
 * MustHave marker. The nullable short properties keep their value in a plain short field, with
 * -32768 marking "not set". ReadCellAttributes takes the current pair and a reader, then tests and
 * consumes codes in one fixed order. It hands back the first pair it did not use, so the caller
 * must carry on reading from that returned pair.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadObjects.TableStyle
{
    /// <summary>
    /// The CadTableStyleCell class stores the entities of class AcadTableStyleCell.
    /// </summary>
    [ComVisible(false)]
    public class CadTableStyleCell
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CadTableStyleCell()
        {CellContent = new TableStyleCellContent();}
        /// <summary>
        /// Dxf: 001 = Attribute definition tag string
        /// </summary>
        [CadString(CadEntityAttribute.Cad001, CadParameterType.Optional)]
        public string CellText { get; set; }

        /// <summary>
        /// Dxf: 007 = Name of the text style assigned to the cell text
        /// </summary>
        [CadString(CadEntityAttribute.Cad007, CadParameterType.Optional)]
        public string TextStyleName { get; set; }
        
        /// <summary>
        /// Dxf: 140 = Text height of the data cell
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad140, CadParameterType.MustHave)]
        public double TextHeight { get; set; }
        
        /// <summary>
        /// Dxf: 170 = Cell alignment
        /// </summary>
        [CadShort(CadEntityAttribute.Cad170, CadParameterType.MustHave)]
        public short CellAlignment { get; set; }

        /// <summary>
        /// Dxf: 62 = Color of cell text
        /// </summary>
        [CadShort(CadEntityAttribute.Cad062, CadParameterType.Optional)]
        public short? TextColor { get { return this.mTextColor == -32768 ? (short?)null : this.mTextColor; } set { this.mTextColor = value ?? (short)-32768; }
        }
        /// <summary>
        /// Backing field for TextColor. Its starting value of -32768 (short.MinValue) means "no
        /// value", so the getter gives null until a real color is stored. Setting null stores
        /// -32768 again. Storing -32768 itself also reads back as null, so that one number can
        /// never be kept as a real color. For example, after TextColor = 5 the getter returns 5,
        /// and after TextColor = null it returns null.
        /// </summary>
        private short mTextColor = -32768;

        /// <summary>
        /// Dxf: 63 = Background color of the cell
        /// </summary>
        [CadShort(CadEntityAttribute.Cad063, CadParameterType.Optional)]
        public short? CellFillColor { get{ return this.mCellFillColor == -32768 ? (short?)null : this.mCellFillColor;} set{ this.mCellFillColor = value ?? -32768;} }
        /// <summary>
        /// Follows the same -32768 "not set" rule as mTextColor. CellFillColor stays null until
        /// code 063 is read or the property is set.
        /// </summary>
        private short mCellFillColor = -32768;

        /// <summary>
        /// Dxf: 283 = Flag for whether background color is enabled
        /// </summary>
        [CadShort(CadEntityAttribute.Cad283, CadParameterType.Optional)]
        public short? FlagForWhetherBackgroundColorIsEnabled { get{ return this.mFlagForWhetherBackgroundColorIsEnabled == -32768 ? (short?)null : this.mFlagForWhetherBackgroundColorIsEnabled;} set{ this.mFlagForWhetherBackgroundColorIsEnabled = value ?? -32768; } }
        /// <summary>
        /// Follows the same sentinel rule. The property's nullable short type means a missing 283
        /// code can be told apart from an explicit 0.
        /// </summary>
        private short mFlagForWhetherBackgroundColorIsEnabled = -32768;

        /// <summary>
        /// Dxf: 90 = Cell data type
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave)]
        public int CellDataType { get; set; }

        /// <summary>
        /// Dxf: 91 = Cell unit type
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave)]
        public int CellUnitType { get; set; }

        /// <summary>
        /// Dxf: 274 = Line weight 1
        /// </summary>
        [CadShort(CadEntityAttribute.Cad274, CadParameterType.Optional)]
        public short? LineWeight1 { get{ return this.mLineWeight1 == -32768 ? (short?)null : this.mLineWeight1;} set{ this.mLineWeight1 = value ?? (short)-32768; }}
        /// <summary>
        /// First of six line-weight, visibility and color groups that all follow the sentinel
        /// pattern. Group n uses codes 273+n for line weight, 283+n for visibility and 063+n for
        /// color, so group 1 is 274/284/064 and group 6 is 279/289/069.
        /// </summary>
        private short mLineWeight1 = -32768;

        /// <summary>
        /// Dxf: 284 = Visibility flag 1
        /// </summary>
        [CadShort(CadEntityAttribute.Cad284, CadParameterType.Optional)]
        public short? VisibilityFlag1 { get{ return this.mVisibilityFlag1 == -32768 ? (short?)null : this.mVisibilityFlag1;} set{ this.mVisibilityFlag1 = value ?? (short)-32768; }}
        /// <summary>
        /// Visibility for group 1 starts as null through the same -32768 sentinel. It is only
        /// filled when code 284 comes straight after 274, or in its place.
        /// </summary>
        private short mVisibilityFlag1 = -32768;

        /// <summary>
        /// Dxf: 064 = Color value 1
        /// </summary>
        [CadShort(CadEntityAttribute.Cad064, CadParameterType.Optional)]
        public short? ColorValue1 { get{ return this.mColorValue1 == -32768 ? (short?)null : this.mColorValue1;} set{ this.mColorValue1 = value ?? -32768; } }
        /// <summary>
        /// Color for group 1. A value of -32768 read from the file would be stored here but would
        /// read back as null.
        /// </summary>
        private short mColorValue1 = -32768;

        /// <summary>
        /// Dxf: 275 = Line weight 2
        /// </summary>
        [CadShort(CadEntityAttribute.Cad275, CadParameterType.Optional)]
        public short? LineWeight2 { get{ return this.mLineWeight2 == -32768 ? (short?)null : this.mLineWeight2;} set{ this.mLineWeight2 = value ?? -32768; }}
        private short mLineWeight2 = -32768;

        /// <summary>
        /// Dxf: 285 = Visibility flag 2
        /// </summary>
        [CadShort(CadEntityAttribute.Cad285, CadParameterType.Optional)]
        public short? VisibilityFlag2 { get{ return this.mVisibilityFlag2 == -32768 ? (short?)null : this.mVisibilityFlag2;} set{ this.mVisibilityFlag2 = value ?? -32768; }}
        private short mVisibilityFlag2 = -32768;

        /// <summary>
        /// Dxf: 065 = Color value 2
        /// </summary>
        [CadShort(CadEntityAttribute.Cad065, CadParameterType.Optional)]
        public short? ColorValue2 { get{ return this.mColorValue2 == -32768 ? (short?)null : this.mColorValue2; } set{ this.mColorValue2 = value ?? -32768; }}
        private short mColorValue2 = -32768;

        /// <summary>
        /// Dxf: 276 = Line weight 3
        /// </summary>
        [CadShort(CadEntityAttribute.Cad276, CadParameterType.Optional)]
        public short? LineWeight3 { get{ return this.mLineWeight3 == -32768 ? (short?)null : this.mLineWeight3;} set{ this.mLineWeight3 = value ?? -32768; }}
        private short mLineWeight3 = -32768;

        /// <summary>
        /// Dxf: 286 =Visibility flag 3
        /// </summary>
        [CadShort(CadEntityAttribute.Cad286, CadParameterType.Optional)]
        public short? VisibilityFlag3 { get{ return this.mVisibilityFlag3 == -32768 ? (short?)null : this.mVisibilityFlag3;} set{ this.mVisibilityFlag3 = value ?? -32768; }}
        private short mVisibilityFlag3 = -32768;

        /// <summary>
        /// Dxf: 066 = Color value 3
        /// </summary>
        [CadShort(CadEntityAttribute.Cad066, CadParameterType.Optional)]
        public short? ColorValue3 { get{ return this.mColorValue3 == -32768 ? (short?)null : this.mColorValue3;} set{ this.mColorValue3 = value ?? -32768; }}
        private short mColorValue3 = -32768;

        /// <summary>
        /// Dxf: 277 =Line weight 4
        /// </summary>
        [CadShort(CadEntityAttribute.Cad277, CadParameterType.Optional)]
        public short? LineWeight4 { get{ return this.mLineWeight4 == -32768 ? (short?)null : this.mLineWeight4; }set{ this.mLineWeight4 = value ?? -32768; }}
        private short mLineWeight4 = -32768;

        /// <summary>
        /// Dxf: 287 =Visibility flag 4
        /// </summary>
        [CadShort(CadEntityAttribute.Cad287, CadParameterType.Optional)]
        public short? VisibilityFlag4 { get{ return this.mVisibilityFlag4 == -32768 ? (short?)null : this.mVisibilityFlag4;} set{ this.mVisibilityFlag4 = value ?? -32768; }}
        /// <summary>
        /// Visibility for group 4, code 287. It follows the same sentinel rule as the other groups.
        /// </summary>
        private short mVisibilityFlag4= -32768;

        /// <summary>
        /// Dxf: 067 = Color value 4
        /// </summary>
        [CadShort(CadEntityAttribute.Cad067, CadParameterType.Optional)]
        public short? ColorValue4 { get{ return this.mColorValue4 == -32768 ? (short?)null : this.mColorValue4;} set{ this.mColorValue4 = value ?? -32768; }}
        private short mColorValue4 = -32768;

        /// <summary>
        /// Dxf: 278 =Line weight 5
        /// </summary>
        [CadShort(CadEntityAttribute.Cad278, CadParameterType.Optional)]
        public short? LineWeight5 { get{ return this.mLineWeight5 == -32768 ? (short?)null : this.mLineWeight5;} set{ this.mLineWeight5 = value ?? -32768; }}
        private short mLineWeight5 = -32768;

        /// <summary>
        /// Dxf: 288 =Visibility flag 5
        /// </summary>
        [CadShort(CadEntityAttribute.Cad288, CadParameterType.Optional)]
        public short? VisibilityFlag5 { get{ return this.mVisibilityFlag5 == -32768 ? (short?)null : this.mVisibilityFlag5;} set{ this.mVisibilityFlag5 = value ?? -32768; }}
        private short mVisibilityFlag5 = -32768;

        /// <summary>
        /// Dxf: 068 = Color value 5
        /// </summary>
        [CadShort(CadEntityAttribute.Cad068, CadParameterType.Optional)]
        public short? ColorValue5 { get{ return this.mColorValue5 == -32768 ? (short?)null : this.mColorValue5;} set{ this.mColorValue5 = value ?? -32768; }}
        private short mColorValue5 = -32768;

        /// <summary>
        /// Dxf: 279 =Line weight 6
        /// </summary>
        [CadShort(CadEntityAttribute.Cad279, CadParameterType.Optional)]
        public short? LineWeight6 { get{ return this.mLineWeight6 == -32768 ? (short?)null : this.mLineWeight6;} set{ this.mLineWeight6 = value ?? -32768; }}
        private short mLineWeight6 = -32768;

        /// <summary>
        /// Dxf: 289 =Visibility flag 6
        /// </summary>
        [CadShort(CadEntityAttribute.Cad289, CadParameterType.Optional)]
        public short? VisibilityFlag6 { get{ return this.mVisibilityFlag6 == -32768 ? (short?)null : this.mVisibilityFlag6;} set{ this.mVisibilityFlag6 = value ?? -32768; }}
        private short mVisibilityFlag6 = -32768;

        /// <summary>
        /// Dxf: 069= Color value 6
        /// </summary>
        [CadShort(CadEntityAttribute.Cad069, CadParameterType.Optional)]
        public short? ColorValue6 { get{ return this.mColorValue6 == -32768 ? (short?)null : this.mColorValue6;} set{ this.mColorValue6 = value ?? -32768; }}
        /// <summary>
        /// Color for the last group (code 069). Code 069 is the final code ReadCellAttributes
        /// tests.
        /// </summary>
        private short mColorValue6 = -32768;

        /// <summary>
        /// Gets and sets cell content
        /// </summary>
        public TableStyleCellContent CellContent { get {return CellContentField;} set { this.CellContentField = value;} }
        /// <summary>
        /// The constructor fills this with a new TableStyleCellContent, so CellContent is non-null
        /// on a new object unless a caller later assigns null. ReadCellAttributes never reads or
        /// writes it.
        /// </summary>
        private TableStyleCellContent CellContentField;

        /// <summary>
        /// Reads this cell's codes as one sequence of single checks, with no loop. When the current
        /// pair's code matches the check, the value is stored and objectValue is replaced by the
        /// pair from codeValueReader.GetVersion(). When it does not match, the method moves to the
        /// next check without reading anything. A code is therefore used only if it arrives in the
        /// order tested here, and absent codes are simply skipped. The return value is the first
        /// pair not used, which the caller must go on from.
        /// </summary>
        internal CadCodeValue ReadCellAttributes(CadCodeValue objectValue, ICadFileFormatInfo codeValueReader)
        {
            // Code 007 is only taken if it is the very first pair. If the first pair has any other
            // code, TextStyleName keeps its current value, which is null on a new object.
            if (objectValue.Attribute == CadEntityAttribute.Cad007)
            {
                this.TextStyleName = objectValue.GetStringValue();

                // The matched pair has been used, so the next pair is fetched. Every later check
                // tests that next pair, not the 007 one.
                objectValue = codeValueReader.GetVersion();
            }
            // TextHeight is marked MustHave, but nothing here enforces that. If 140 is not next in
            // line, the height stays at its default of 0.0.
            if (objectValue.Attribute == CadEntityAttribute.Cad140)
            {
                this.TextHeight = objectValue.GetDoubleValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Order matters here. For the input 170 followed by 140, the 140 check fails, 170 is
            // used, and the 140 pair then fails every later check. That 140 pair is returned to
            // the caller unread.
            if (objectValue.Attribute == CadEntityAttribute.Cad170)
            {
                this.CellAlignment = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // From here on, GetShortValue results go through the nullable setters. A stored value
            // of -32768 would read back as null.
            if (objectValue.Attribute == CadEntityAttribute.Cad062)
            {
                this.TextColor = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad063)
            {
                this.CellFillColor = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Code 283 is checked after 062 and 063 and before the int-valued 090/091 codes.
            if (objectValue.Attribute == CadEntityAttribute.Cad283)
            {
                this.FlagForWhetherBackgroundColorIsEnabled = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // CellDataType and CellUnitType use GetIntValue rather than GetShortValue. They stay
            // at 0 when their codes are absent.
            if (objectValue.Attribute == CadEntityAttribute.Cad090)
            {
                this.CellDataType = objectValue.GetIntValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad091)
            {
                this.CellUnitType = objectValue.GetIntValue();
                objectValue = codeValueReader.GetVersion();
            }
            // CellText (code 001) is tested here, after 091, and not first. A 001 pair that
            // arrives before 007 would be returned unread.
            if (objectValue.Attribute == CadEntityAttribute.Cad001)
            {
                this.CellText = objectValue.GetStringValue();
                objectValue = codeValueReader.GetVersion();
            }
            // The six groups are read one group at a time: line weight, then visibility, then
            // color (274, 284, 064, then 275, 285, 065, and so on). A group's codes in any other
            // order stop the matching early. The unmatched pair then falls through to the return.
            if (objectValue.Attribute == CadEntityAttribute.Cad274)
            {
                this.LineWeight1 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad284)
            {
                this.VisibilityFlag1 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad064)
            {
                this.ColorValue1 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad275)
            {
                this.LineWeight2 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Group 2 checks begin. A repeated code from group 1 at this point, such as a second
            // 284, matches none of the later checks and goes back to the caller.
            if (objectValue.Attribute == CadEntityAttribute.Cad285)
            {
                this.VisibilityFlag2 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad065)
            {
                this.ColorValue2 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad276)
            {
                this.LineWeight3 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad286)
            {
                this.VisibilityFlag3 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad066)
            {
                this.ColorValue3 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad277)
            {
                this.LineWeight4 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad287)
            {
                this.VisibilityFlag4 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad067)
            {
                this.ColorValue4 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Group 5 checks (278, 288, 068) run on whatever pair is current once group 4 has been
            // tested.
            if (objectValue.Attribute == CadEntityAttribute.Cad278)
            {
                this.LineWeight5 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad288)
            {
                this.VisibilityFlag5 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad068)
            {
                this.ColorValue5 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad279)
            {
                this.LineWeight6 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            if (objectValue.Attribute == CadEntityAttribute.Cad289)
            {
                this.VisibilityFlag6 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Last test in the fixed sequence. After it, no code is checked again within this
            // call.
            if (objectValue.Attribute == CadEntityAttribute.Cad069)
            {
                this.ColorValue6 = objectValue.GetShortValue();
                objectValue = codeValueReader.GetVersion();
            }
            // Returns the pair that ended the sequence. It is the pair after the last one used, or
            // the original objectValue when nothing matched, so the caller can handle it without
            // losing it.
            return objectValue;
        }
    }
}
