/*
 * Holds a table style object. Its constructor sets the type name and creates an empty cell list
 * and content. Attributes on its properties tie them to group codes under the AcDbTableStyle
 * marker. Writing passes the object itself to a visitor. The two cell margins are optional and are
 * kept as NaN internally when absent.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.TableStyle
{
    [ComVisible(false)]
    public class CadTableStyle : CadBaseObject
    {
        /// <summary>
        /// NaN marks an unset margin, and the nullable property maps it to and from null.
        /// </summary>
        private double horizontalCellMargin = double.NaN;
        private double verticalCellMargin = double.NaN;

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.TABLESTYLES;
        }

        public CadTableStyle() 
        { 
            TypeName = CadObjectTypeName.TABLESTYLE;
            // Starts empty so callers can add cells without a null check.
            TableStyleCellList = new List<CadTableStyleCell>();
            TableStyleContent = new TableStyleCellContent();
        }

        internal override void WriteObject(ICadEntityVisitor visitor)
        {
            // Double dispatch: the visitor's overload for this type does the actual writing.
            visitor.Visit(this);
        }

        #region Properties
        public List<CadTableStyleCell> TableStyleCellList { get; set; }
        public short VersionNumber { get; set; }
        [CadString(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcDbTableStyle")]
        public string Description { get; set; }
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbTableStyle")]
        public short FlowDirection { get; set; }
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbTableStyle")]
        public short Flags { get; set; }
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbTableStyle")]
        public double? HorizontalCellMargin 
        { 
            // Equals is used instead of == because NaN == NaN is false while NaN.Equals(NaN) is
            // true, so an unset margin reads back as null.
            get => horizontalCellMargin.Equals(double.NaN) ? null : (double?)horizontalCellMargin; 
            // Assigning null stores NaN, so setting 2.5 and then null reads back as null.
            set => horizontalCellMargin = value ?? double.NaN; 
        }

        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbTableStyle")]
        public double? VerticalCellMargin 
        { 
            get => verticalCellMargin.Equals(double.NaN) ? null : (double?)verticalCellMargin; 
            set => verticalCellMargin = value ?? double.NaN; 
        }

        [CadShort(CadEntityAttribute.Cad280, CadParameterType.MustHave, "AcDbTableStyle")]
        public short FlagForWhetherTitleIsSuppressed { get; set; }
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.MustHave, "AcDbTableStyle")]
        public short FlagForWhetherColumnHeadingIsSuppressed { get; set; }
        public byte Unknown1 { get; set; }
        public int Unknown2 { get; set; }
        public int Unknown3 { get; set; }
        public string UnknownHardOwner { get; set; }
        public TableStyleCellContent TableStyleContent { get; set; }
        #endregion
    }
}
