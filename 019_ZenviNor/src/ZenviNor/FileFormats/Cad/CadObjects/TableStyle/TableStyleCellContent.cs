/*
 * Holds the full set of properties of one table-style cell as a mutable data record, including a
 * list of per-edge border records of type TableStyleCellBorder. The constructor only creates that
 * empty border list. Every other property is a direct get/set over its backing field with no
 * validation, so numeric fields start at zero and strings at null until a caller fills them.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.TableStyle
{
    [ComVisible(false)]
    public class TableStyleCellContent
    {
        private int cellStyleType;

        private int unknown1;

        /// <summary>
        /// The flag and type fields from here on are stored as raw integers. This class neither
        /// decodes individual bits nor checks which combinations are allowed, so any interpretation
        /// belongs to the code that reads or writes them.
        /// </summary>
        private short dataFlags;

        private int mergeFlags;

        private short backgroundColor;

        private int contentLayoutFlags;

        private int propertyOverrideFlags1;

        private int propertyOverrideFlags2;

        private int propertyFlags;

        private int valueDataType;

        private int valueUnitType;

        /// <summary>
        /// The format string is kept as given and is null by default; no parsing of the format text
        /// happens here.
        /// </summary>
        private string valueFormatString;

        private double rotation;

        private double blockScale;

        private int cellAlignment;

        private short contentColor;

        private double textHeight;

        private short marginFlag;

        /// <summary>
        /// The margin and spacing values are plain doubles with no range check, so negative or NaN
        /// values are stored unchanged.
        /// </summary>
        private double verticalMargin;

        private double horizontalMargin;

        private double bottomMargin;

        private double rightMargin;

        private double marginHorizontalSpacing;

        private double marginVerticalSpacing;

        private int cellStyleId;

        private int cellStyleClass;

        private string cellStyleName;

        /// <summary>
        /// Stored as a handle string, not as a resolved text style object; resolving it, where
        /// needed, is left to the caller.
        /// </summary>
        private string textStyleHandle;

        /// <summary>
        /// Each entry carries its own edge flag. The list does not prevent two entries for the same
        /// edge, and it does not limit how many entries it holds.
        /// </summary>
        private List<TableStyleCellBorder> cellBorders;

        /// <summary>
        /// Starts the border list empty so callers can add borders straight away without a null
        /// check. All other fields keep their default values.
        /// </summary>
        public TableStyleCellContent()
        {
            CellBorders = new List<TableStyleCellBorder>();
        }

        public int CellStyleType
        {
            get { return cellStyleType; }
            set { cellStyleType = value; }
        }

        public int Unknown1
        {
            get { return unknown1; }
            set { unknown1 = value; }
        }

        public short DataFlags
        {
            get { return dataFlags; }
            set { dataFlags = value; }
        }

        public int MergeFlags
        {
            get { return mergeFlags; }
            set { mergeFlags = value; }
        }

        public short BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public int ContentLayoutFlags
        {
            get { return contentLayoutFlags; }
            set { contentLayoutFlags = value; }
        }

        public int PropertyOverrideFlags1
        {
            get { return propertyOverrideFlags1; }
            set { propertyOverrideFlags1 = value; }
        }

        public int PropertyOverrideFlags2
        {
            get { return propertyOverrideFlags2; }
            set { propertyOverrideFlags2 = value; }
        }

        public int PropertyFlags
        {
            get { return propertyFlags; }
            set { propertyFlags = value; }
        }

        public int ValueDataType
        {
            get { return valueDataType; }
            set { valueDataType = value; }
        }

        public int ValueUnitType
        {
            get { return valueUnitType; }
            set { valueUnitType = value; }
        }

        public string ValueFormatString
        {
            get { return valueFormatString; }
            set { valueFormatString = value; }
        }

        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public double BlockScale
        {
            get { return blockScale; }
            set { blockScale = value; }
        }

        public int CellAlignment
        {
            get { return cellAlignment; }
            set { cellAlignment = value; }
        }

        public short ContentColor
        {
            get { return contentColor; }
            set { contentColor = value; }
        }

        public double TextHeight
        {
            get { return textHeight; }
            set { textHeight = value; }
        }

        public short MarginFlag
        {
            get { return marginFlag; }
            set { marginFlag = value; }
        }

        public double VerticalMargin
        {
            get { return verticalMargin; }
            set { verticalMargin = value; }
        }

        public double HorizontalMargin
        {
            get { return horizontalMargin; }
            set { horizontalMargin = value; }
        }

        public double BottomMargin
        {
            get { return bottomMargin; }
            set { bottomMargin = value; }
        }

        public double RightMargin
        {
            get { return rightMargin; }
            set { rightMargin = value; }
        }

        public double MarginHorizontalSpacing
        {
            get { return marginHorizontalSpacing; }
            set { marginHorizontalSpacing = value; }
        }

        public double MarginVerticalSpacing
        {
            get { return marginVerticalSpacing; }
            set { marginVerticalSpacing = value; }
        }

        public int CellStyleId
        {
            get { return cellStyleId; }
            set { cellStyleId = value; }
        }

        public int CellStyleClass
        {
            get { return cellStyleClass; }
            set { cellStyleClass = value; }
        }

        public string CellStyleName
        {
            get { return cellStyleName; }
            set { cellStyleName = value; }
        }

        public string TextStyleHandle
        {
            get { return textStyleHandle; }
            set { textStyleHandle = value; }
        }

        /// <summary>
        /// The setter stores the given list reference as is, replacing the one the constructor
        /// made. Assigning null is accepted, after which a call such as CellBorders.Add would throw
        /// a NullReferenceException.
        /// </summary>
        public List<TableStyleCellBorder> CellBorders
        {
            get { return cellBorders; }
            set { cellBorders = value; }
        }
    }
}
