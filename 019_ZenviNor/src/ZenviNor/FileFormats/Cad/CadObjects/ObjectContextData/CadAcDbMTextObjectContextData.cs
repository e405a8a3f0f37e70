using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbMTextObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadAcDbAnnotScaleObjectContextData" />
    [ComVisible(false)]
    public class CadAcDbMTextObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        #region Fields

        /// <summary>
        /// Stored under group code 70 with section "AcDbAnnotScaleObjectContextData"; the text
        /// context data uses the same code for its text flags, so the two values are told apart by
        /// which class is being read.
        /// </summary>
        private short contextFlag;
        /// <summary>
        /// Created in the constructor, so it is never null until a caller assigns null through the
        /// setter.
        /// </summary>
        private Cad3DPoint position;
        private Cad3DPoint xAxisDirection;
        private double height;
        private double width;
        private double lineSpacing;
        /// <summary>
        /// Extent uses group code 43, unlike Height (40), Width (41) and LineSpacing (42), so
        /// renumbering one code moves the value into another field.
        /// </summary>
        private double extent;
        private short columnCount;
        private short columnType;
        private double columnWidth;
        private double columnGutter;
        private short backgroundFlags;
        private short fillStyle;
        /// <summary>
        /// Starts as an empty list, so a new instance reports no column heights rather than null;
        /// nothing here ties its length to ColumnCount.
        /// </summary>
        private List<double> columnHeights;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbMTextObjectContextData" /> class.
        /// </summary>
        public CadAcDbMTextObjectContextData()
        {
            // The class name must be set before the object is written, because the writer names
            // the record by it; it must agree with the kind returned by GetObjectType.
            classname = CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS;
            position = new Cad3DPoint();
            xAxisDirection = new Cad3DPoint();
            // The same list instance is handed out by GetColumnHeights, so changes made by a
            // caller are seen by this object.
            columnHeights = new List<double>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the context flag of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short ContextFlag
        {
            get => contextFlag;
            set => contextFlag = value;
        }

        /// <summary>
        /// Gets or sets the position of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", false)]
        internal Cad3DPoint Position
        {
            get => position;
            set => position = value;
        }

        /// <summary>
        /// Gets or sets the x axis direction of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", false)]
        internal Cad3DPoint XAxisDirection
        {
            get => xAxisDirection;
            set => xAxisDirection = value;
        }

        /// <summary>
        /// Gets or sets the height of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double Height
        {
            get => height;
            set => height = value;
        }

        /// <summary>
        /// Gets or sets the width of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double Width
        {
            get => width;
            set => width = value;
        }

        /// <summary>
        /// Gets or sets the line spacing of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double LineSpacing
        {
            get => lineSpacing;
            set => lineSpacing = value;
        }

        /// <summary>
        /// Gets or sets the extent of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad043, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double Extent
        {
            get => extent;
            set => extent = value;
        }

        /// <summary>
        /// Gets or sets the column count of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short ColumnCount
        {
            get => columnCount;
            set => columnCount = value;
        }

        /// <summary>
        /// Gets or sets the column type of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short ColumnType
        {
            get => columnType;
            set => columnType = value;
        }

        /// <summary>
        /// Gets or sets the column width of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad044, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double ColumnWidth
        {
            get => columnWidth;
            set => columnWidth = value;
        }

        /// <summary>
        /// Gets or sets the column gutter of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad045, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double ColumnGutter
        {
            get => columnGutter;
            set => columnGutter = value;
        }

        /// <summary>
        /// Gets or sets the background flags of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short BackgroundFlags
        {
            get => backgroundFlags;
            set => backgroundFlags = value;
        }

        /// <summary>
        /// Gets or sets the fill style of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad074, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short FillStyle
        {
            get => fillStyle;
            set => fillStyle = value;
        }

        /// <summary>
        /// Gets the column heights of the value.
        /// </summary>
        internal List<double> GetColumnHeights()
        {
            // Returns the stored list itself, not a copy; adding to or clearing the result changes
            // this object's data.
            return columnHeights;
        }

        /// <summary>
        /// Sets the column heights of the value.
        /// </summary>
        /// <param name="value">
        /// The value to set.
        /// </param>
        internal void SetColumnHeights(List<double> value)
        {
            // Stores the reference as given, with no null check or copy, so a null here makes
            // GetColumnHeights return null.
            columnHeights = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Type of the object</returns>
        internal override AcDbObjectType GetObjectType()
        {
            // Must match the class name set in the constructor, or the object is reported as a
            // different kind than the one it is written as.
            return AcDbObjectType.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            // Double dispatch: the overload chosen is the one for this exact type, so the visitor
            // receives multi-line text context data and not the base type.
            visitor.Visit(this);
        }

        #endregion
    }
}
