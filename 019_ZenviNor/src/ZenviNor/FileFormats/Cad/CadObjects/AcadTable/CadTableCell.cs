/*
 * Holds the values of one table cell read from a stream of CAD code/value pairs, with each
 * property tagged by the CadEntityAttribute code it is read from. ApplyCodeValue fills the cell.
 * It takes the pair the caller has already read and handles a leading Cad171 pair. It then keeps
 * pulling pairs through stream.GetVersion() and routes each to its property until a Cad304 pair
 * ends the cell. It returns the first pair after that terminator, so the caller can go on parsing
 * from where the cell stopped.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    /// <summary>
    /// ComVisible(false) keeps this class hidden from COM clients even when the assembly is COM
    /// visible. Properties stay at 0 or null until ApplyCodeValue assigns them, so a code that
    /// never appears in the stream leaves its property at that default.
    /// </summary>
    [ComVisible(false)]
    public class CadTableCell
    {
        #region Properties
        /// <summary>
        /// Gets or sets the CellContentColor 
        /// </summary>
        [CadShort(CadEntityAttribute.Cad064, CadParameterType.MustHave, "")]
        public short CellContentColor { get; set; }


        /// <summary>
        /// Each property's attribute names the same CadEntityAttribute code that ApplyCodeValue
        /// switches on to assign it. A new property is only filled from the stream if the switch
        /// also gets a matching case.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad063, CadParameterType.MustHave, "")]
        public short CellContentBackgroundColor { get; set; }

        [CadShort(CadEntityAttribute.Cad069, CadParameterType.MustHave, "")]
        public short CellTopBorderColor { get; set; }

        [CadShort(CadEntityAttribute.Cad065, CadParameterType.MustHave, "")]
        public short CellRightBorderColor { get; set; }

        [CadShort(CadEntityAttribute.Cad066, CadParameterType.MustHave, "")]
        public short CellBottomBorderColor { get; set; }

        [CadShort(CadEntityAttribute.Cad068, CadParameterType.MustHave, "")]
        public short CellLeftBorderColor { get; set; }

        [CadShort(CadEntityAttribute.Cad279, CadParameterType.MustHave, "")]
        public short CellTopBorderLineweight { get; set; }

        [CadShort(CadEntityAttribute.Cad275, CadParameterType.MustHave, "")]
        public short CellRightBorderLineweight { get; set; }

        [CadShort(CadEntityAttribute.Cad276, CadParameterType.MustHave, "")]
        public short CellBottomBorderLineweight { get; set; }

        [CadShort(CadEntityAttribute.Cad278, CadParameterType.MustHave, "")]
        public short CellLeftBorderLineweight { get; set; }

        [CadShort(CadEntityAttribute.Cad283, CadParameterType.MustHave, "")]
        public short FillColorFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad289, CadParameterType.MustHave, "")]
        public short TopBorderVisibilityFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad285, CadParameterType.MustHave, "")]
        public short RightBorderVisibilityFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad286, CadParameterType.MustHave, "")]
        public short BottomBorderVisibilityFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad288, CadParameterType.MustHave, "")]
        public short LeftBorderVisibilityFlag { get; set; }

        [CadString(CadEntityAttribute.Cad007, CadParameterType.MustHave, "")]
        public string TextStyleName { get; set; }

        [CadString(CadEntityAttribute.Cad331, CadParameterType.MustHave, "")]
        public string AttribDefSoftPointer { get; set; }

        /// <summary>
        /// Only the count is kept. Repeated Cad331 or Cad300 pairs each overwrite their single
        /// property rather than being collected per definition.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad179, CadParameterType.MustHave, "")]
        public short AttributeDefinitionsCount { get; set; }

        public short AttributeDefinitionsIndex { get; set; }

        [CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, "")]
        public string HardPointerId { get; set; }

        /// <summary>
        /// BlockScale is kept as text, because ApplyCodeValue reads Cad144 with GetStringValue and
        /// does no numeric parsing.
        /// </summary>
        [CadString(CadEntityAttribute.Cad144, CadParameterType.MustHave, "")]
        public string BlockScale { get; set; }

        [CadShort(CadEntityAttribute.Cad170, CadParameterType.MustHave, "")]
        public short CellAlignment { get; set; }

        /// <summary>
        /// CellType is assigned only when Cad171 is the very first pair passed to ApplyCodeValue. A
        /// Cad171 met later falls into the loop's default case and is dropped.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad171, CadParameterType.MustHave, "")]
        public short CellType { get; set; }

        [CadShort(CadEntityAttribute.Cad172, CadParameterType.MustHave, "")]
        public short CellFlagValue { get; set; }

        [CadShort(CadEntityAttribute.Cad173, CadParameterType.MustHave, "")]
        public short CellMergedValue { get; set; }

        [CadShort(CadEntityAttribute.Cad174, CadParameterType.MustHave, "")]
        public short BooleanFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad175, CadParameterType.MustHave, "")]
        public short CellBorderWidth { get; set; }

        [CadShort(CadEntityAttribute.Cad176, CadParameterType.MustHave, "")]
        public short CellBorderHeight { get; set; }

        /// <summary>
        /// CellOverrideFlag is the one int property, and ApplyCodeValue reads it with GetIntValue
        /// instead of GetShortValue.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "")]
        public int CellOverrideFlag { get; set; }

        [CadShort(CadEntityAttribute.Cad178, CadParameterType.MustHave, "")]
        public short VirtualEdgeFlagValue { get; set; }

        [CadShort(CadEntityAttribute.Cad145, CadParameterType.MustHave, "")]
        public short RotationValue { get; set; }

        [CadString(CadEntityAttribute.Cad344, CadParameterType.MustHave, "")]
        public string HardPointerToField { get; set; }

        /// <summary>
        /// TextHeightValue is the one double property, read with GetDoubleValue.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad140, CadParameterType.MustHave, "")]
        public double TextHeightValue { get; set; }

        [CadShort(CadEntityAttribute.Cad092, CadParameterType.MustHave, "")]
        public short ExtendedCellFlag { get; set; }

        [CadString(CadEntityAttribute.Cad301, CadParameterType.MustHave, "")]
        public string CellValueBlockBegin { get; set; }


        [CadShort(CadEntityAttribute.Cad093, CadParameterType.MustHave, "")]
        public short Attribute93 { get; set; }


        [CadShort(CadEntityAttribute.Cad090, CadParameterType.MustHave, "")]

        public short Attribute90 { get; set; }

        [CadString(CadEntityAttribute.Cad001, CadParameterType.MustHave, "")]
        public string TextString { get; set; }

        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "")]
        public string AdditionalString { get; set; }

        [CadShort(CadEntityAttribute.Cad094, CadParameterType.MustHave, "")]
        public short Attribute94 { get; set; }

        [CadString(CadEntityAttribute.Cad300, CadParameterType.MustHave, "")]
        public string AttributeDefinitionTextString { get; set; }

        [CadString(CadEntityAttribute.Cad302, CadParameterType.MustHave, "")]
        public string TextStringInCell { get; set; }

        /// <summary>
        /// Attribute304 holds the value of the terminating Cad304 pair. It is stored after the loop
        /// ends, not inside the switch.
        /// </summary>
        [CadString(CadEntityAttribute.Cad304, CadParameterType.MustHave, "")]
        public string Attribute304 { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Expects value to be the pair the caller has just read, with the stream positioned after
        /// it. Returns the pair read after the Cad304 terminator, which belongs to whatever follows
        /// this cell. Example: value is 171/2 and the stream then yields 91/5, 1/"A", an unhandled
        /// code, 304/"B" and then P. CellType becomes 2, CellOverrideFlag 5 and TextString "A", the
        /// unhandled pair is skipped, Attribute304 becomes "B", and P is returned.
        /// </summary>
        internal CadCodeValue ApplyCodeValue(CadCodeValue value, ICadFileFormatInfo stream)
        {
            // The Cad171 check runs once before the loop, so only a leading Cad171 can set
            // CellType.
            if (value.Attribute == CadEntityAttribute.Cad171)
            {
                this.CellType = value.GetShortValue();
                // Each GetVersion call consumes the next pair. Advancing here means the loop
                // starts on the pair after the Cad171.
                value = stream.GetVersion();
            }
            // The loop ends only when the current pair is Cad304. The break statements below leave
            // just the switch, so the stream must reach a Cad304 pair for the cell to finish.
            while (value.Attribute != CadEntityAttribute.Cad304)
            {
                // Every case, the default included, calls GetVersion exactly once, so each pass
                // consumes one pair. If a code appears twice, the later pair overwrites the
                // property set by the earlier one.
                switch (value.Attribute)
                {
                    case CadEntityAttribute.Cad091:
                        this.CellOverrideFlag = value.GetIntValue();
                        value = stream.GetVersion();
                        break;
                    // The Cad144 value is stored as a string, unlike most neighbouring codes,
                    // which are read as shorts.
                    case CadEntityAttribute.Cad144:
                        this.BlockScale = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad140:
                        this.TextHeightValue = value.GetDoubleValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad064:
                        this.CellContentColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad063:
                        this.CellContentBackgroundColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad069:
                        this.CellTopBorderColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad065:
                        this.CellRightBorderColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad066:
                        this.CellBottomBorderColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad068:
                        this.CellLeftBorderColor = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad092:
                        this.ExtendedCellFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // Cad301 is stored as plain text. Any pairs that follow it are still handled
                    // one at a time by this same switch.
                    case CadEntityAttribute.Cad301:
                        this.CellValueBlockBegin = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    // Attribute93, Attribute90 and Attribute94 are all read with GetShortValue,
                    // the same conversion used for the colour and flag codes.
                    case CadEntityAttribute.Cad093:
                        this.Attribute93 = value.GetShortValue();
                        value = stream.GetVersion();
                        break;

                    case CadEntityAttribute.Cad090:
                        this.Attribute90 = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // Cad001 and Cad002 go to two separate string properties. Cad302 text is kept
                    // apart from them in TextStringInCell.
                    case CadEntityAttribute.Cad001:
                        this.TextString = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad002:
                        this.AdditionalString = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad094:
                        this.Attribute94 = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad007:
                        this.TextStyleName = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad172:
                        this.CellFlagValue = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad173:
                        this.CellMergedValue = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad174:
                        this.BooleanFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad175:
                        this.CellBorderWidth = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad176:
                        this.CellBorderHeight = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad178:
                        this.VirtualEdgeFlagValue = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // The count is read as a short. No loop here uses it to read that many
                    // following pairs, so the definitions it counts are not gathered by this
                    // method.
                    case CadEntityAttribute.Cad179:
                        this.AttributeDefinitionsCount = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad145:
                        this.RotationValue = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad344:
                        this.HardPointerToField = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad170:
                        this.CellAlignment = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // The four lineweight codes Cad275, Cad276, Cad278 and Cad279 map to the
                    // right, bottom, left and top borders in that order. That order differs from
                    // the order of the colour codes above.
                    case CadEntityAttribute.Cad279:
                        this.CellTopBorderLineweight = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad275:
                        this.CellRightBorderLineweight = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad276:
                        this.CellBottomBorderLineweight = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad278:
                        this.CellLeftBorderLineweight = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad283:
                        this.FillColorFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // The visibility codes use the same side order as the lineweights: Cad285
                    // right, Cad286 bottom, Cad288 left and Cad289 top.
                    case CadEntityAttribute.Cad289:
                        this.TopBorderVisibilityFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad285:
                        this.RightBorderVisibilityFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad286:
                        this.BottomBorderVisibilityFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad288:
                        this.LeftBorderVisibilityFlag = value.GetShortValue();
                        value = stream.GetVersion();
                        break;
                    // Pointer values such as Cad340, Cad331 and Cad344 are kept as raw strings,
                    // and nothing is resolved to an object here.
                    case CadEntityAttribute.Cad340:
                        this.HardPointerId = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad331:
                        this.AttribDefSoftPointer = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad300:
                        this.AttributeDefinitionTextString = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    case CadEntityAttribute.Cad302:
                        this.TextStringInCell = value.GetStringValue();
                        value = stream.GetVersion();
                        break;
                    // Any code without a case, including a Cad171 that comes after the first pair,
                    // is discarded by advancing without storing anything.
                    default:
                        value = stream.GetVersion();
                        break;
                }
            }
            // On leaving the loop, value is the Cad304 pair, so its string is saved before the
            // stream moves on.
            this.Attribute304 = value.GetStringValue();
            // Reading one more pair consumes the terminator, so the caller never sees the Cad304
            // pair again.
            value = stream.GetVersion();
            // The returned pair has not been applied to this cell, and the caller must process it
            // next or it is lost.
            return value;
        }
        #endregion
    }
}
