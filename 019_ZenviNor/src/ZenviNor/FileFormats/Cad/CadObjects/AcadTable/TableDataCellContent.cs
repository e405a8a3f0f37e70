/*
 * Holds one content entry of a table cell: a type code, an optional field value, flag words,
 * value-format settings, and display settings such as rotation, block scale, alignment, color and
 * text height. Unlike the other table classes here, it has no constructor. FieldValue and
 * ValueFormatString therefore start null, and every numeric member starts at zero until it is
 * assigned.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataCellContent
    {
        private int type;
        private CadFieldData fieldValue;
        private short hasContent;
        private int propertyOverrideFlags2;
        private int propertyFlags;
        private int valueDataType;
        private int valueUnitType;
        private string valueFormatString;
        private double rotation;
        private double blockScale;
        private int alignment;
        private short contentColor;
        private double textHeight;
        public int Type { get { return this.type; } set { this.type = value; } }
        /// <summary>
        /// This stays null until a caller sets it, so code that reads it must handle null.
        /// </summary>
        public CadFieldData FieldValue { get { return this.fieldValue; } set { this.fieldValue = value; } }
        /// <summary>
        /// HasContent is a short rather than a bool, so any value, not just 0 or 1, is kept as
        /// stored.
        /// </summary>
        public short HasContent { get { return this.hasContent; } set { this.hasContent = value; } }
        public int PropertyOverrideFlags2 { get { return this.propertyOverrideFlags2; } set { this.propertyOverrideFlags2 = value; } }
        public int PropertyFlags { get { return this.propertyFlags; } set { this.propertyFlags = value; } }
        public int ValueDataType { get { return this.valueDataType; } set { this.valueDataType = value; } }
        public int ValueUnitType { get { return this.valueUnitType; } set { this.valueUnitType = value; } }
        public string ValueFormatString { get { return this.valueFormatString; } set { this.valueFormatString = value; } }
        public double Rotation { get { return this.rotation; } set { this.rotation = value; } }
        /// <summary>
        /// BlockScale starts at 0, not 1, when it is never assigned, and nothing here replaces that
        /// with a default.
        /// </summary>
        public double BlockScale { get { return this.blockScale; } set { this.blockScale = value; } }
        public int Alignment { get { return this.alignment; } set { this.alignment = value; } }
        /// <summary>
        /// The color is stored as a raw short with no range check.
        /// </summary>
        public short ContentColor { get { return this.contentColor; } set { this.contentColor = value; } }
        public double TextHeight { get { return this.textHeight; } set { this.textHeight = value; } }
    }
}
