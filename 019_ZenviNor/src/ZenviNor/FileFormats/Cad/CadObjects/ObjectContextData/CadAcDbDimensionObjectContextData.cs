using System;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbDimensionObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbDimensionObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        /// <summary>
        /// This field is declared separately from the string field in the base class. DimStyleName
        /// reads and writes this one, not the base ScaleName.
        /// </summary>
        private String ContextDataClassVersion;
        /// <summary>
        /// Measurement text has no attribute, so it is reached only through GetMeasurementText and
        /// SetMeasurementText.
        /// </summary>
        private String Text;
        private bool _IfHasArrowPoint10;
        private Cad2DPoint arrowPoint10;
        private bool _IfHasTextPoint11;
        private double dimensionLevelElevation;
        private bool dimensionLevelElevationOption;
        private bool overrideApplied;
        private short textLineSpacingStyle;
        private bool textLineSpacingFactorOption;
        private short textAttachment;
        private short textFlowDirection;
        private bool landingGapOption;
        private bool dogLegOption;
        private bool arrowSwapOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbDimensionObjectContextData" /> class.
        /// </summary>
        public CadAcDbDimensionObjectContextData() 
            :base()
        {
            // No type name is set here. Each subclass calls SetObject after this constructor
            // returns. Only the 2D text position is created, so the flags read as false and the
            // numbers as 0 by default.
            arrowPoint10 = new Cad2DPoint();
        }
        /// <summary>
        /// Gets the ctx data class version2.
        /// </summary>
        /// <value>
        /// The ctx data class version2.
        /// </value>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.Optional, "AcDbDimensionObjectContextData")]
        internal String DimStyleName 
        {
            // Code 2 is read as a string under the AcDbDimensionObjectContextData marker. It stays
            // null when the value is absent.
            get
            {
                return ContextDataClassVersion;
            }
            set
            {
                ContextDataClassVersion = value;
            }
        }

        /// <summary>
        /// This returns null until a value is set.
        /// </summary>
        internal String GetMeasurementText()
        {
            return Text;
        }
        internal void SetMeasurementText(String value)
        {
            Text = value;
        }
        /// <summary>
        /// Gets the flag indicating if to use arrow point 10.
        /// </summary>
        /// <value>
        /// The flag indicating if to use arrow point 10.
        /// </value>
        [CadBool(CadEntityAttribute.Cad293,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData",
            HasDefaultValue = true)]
        internal bool UseDefaultTextPosition 
        {
            // Code 293. This flag is stored on its own and does not clear or replace TextPosition.
            get
            {
                return _IfHasArrowPoint10;
            }
            set
            {
                _IfHasArrowPoint10 = value;
            }
        }

        /// <summary>
        /// Gets the arrow point10.
        /// </summary>
        /// <value>
        /// The arrow point10.
        /// </value>
        [Cad2DPointAttribute(CadEntityAttribute.Cad010,
            CadEntityAttribute.Cad020,
            CadParameterType.Optional,
            "AcDbDimensionObjectContextData")]
        internal Cad2DPoint TextPosition 
        {
            // This is a 2D point on codes 10 and 20. Unlike the subclass points, it has no z
            // component.
            get
            {
                return arrowPoint10;
            }
            set
            {
                arrowPoint10 = value;
            }
        }

        /// <summary>
        /// Gets the flag indicating if to use text point 11
        /// </summary>
        /// <value>
        /// The flag indicating if to use text point 11.
        /// </value>
        [CadBool(CadEntityAttribute.Cad294,
            CadParameterType.Optional,
            "AcDbDimensionObjectContextData",
            HasDefaultValue = true)]
        internal bool TextAboveLine 
        {
            // Code 294, flagged as having a default value.
            get
            {
                return _IfHasTextPoint11;
            }
            set
            {
                _IfHasTextPoint11 = value;
            }
        }

        /// <summary>
        /// Gets the dimension level elevation140.
        /// </summary>
        /// <value>
        /// The dimension level elevation140.
        /// </value>
        [CadDouble(CadEntityAttribute.Cad140,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal double TextHeight 
        {
            // Code 140 is a double. It defaults to 0 when the file does not supply it.
            get
            {
                return dimensionLevelElevation;
            }
            set
            {
                dimensionLevelElevation = value;
            }
        }

        /// <summary>
        /// Gets the use dimension level elevation option298.
        /// </summary>
        /// <value>
        /// The use dimension level elevation option298.
        /// </value>
        [CadBool(CadEntityAttribute.Cad298,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool ArrowsOutside 
        {
            // Code 298.
            get
            {
                return dimensionLevelElevationOption;
            }
            set
            {
                dimensionLevelElevationOption = value;
            }
        }

        /// <summary>
        /// Gets the if override applied291.
        /// </summary>
        /// <value>
        /// The if override applied291.
        /// </value>
        [CadBool(CadEntityAttribute.Cad291,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool TextInsideLine 
        {
            // Code 291.
            get
            {
                return overrideApplied;
            }
            set
            {
                overrideApplied = value;
            }
        }

        /// <summary>
        /// Gets the text style70.
        /// </summary>
        /// <value>
        /// The text style70.
        /// </value>
        [CadShort(CadEntityAttribute.Cad070,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal short TextFit 
        {
            // Code 70 is stored as a short, so values outside -32768 to 32767 cannot be held.
            get
            {
                return textLineSpacingStyle;
            }
            set
            {
                textLineSpacingStyle = value;
            }
        }

        /// <summary>
        /// Gets the use text line spacing factor option292.
        /// </summary>
        /// <value>
        /// The use text line spacing factor option292.
        /// </value>
        [CadBool(CadEntityAttribute.Cad292,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool TextInside 
        {
            // Code 292.
            get
            {
                return textLineSpacingFactorOption;
            }
            set
            {
                textLineSpacingFactorOption = value;
            }
        }

        /// <summary>
        /// Gets the text attachment71.
        /// </summary>
        /// <value>
        /// The text attachment71.
        /// </value>
        [CadShort(CadEntityAttribute.Cad071,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal short ToleranceFormat 
        {
            // Code 71 is stored as a short.
            get
            {
                return textAttachment;
            }
            set
            {
                textAttachment = value;
            }
        }

        /// <summary>
        /// Gets the text flow direction280.
        /// </summary>
        /// <value>
        /// The text flow direction280.
        /// </value>
        [CadShort(CadEntityAttribute.Cad280,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal short Precision 
        {
            // Code 280 is stored as a short.
            get
            {
                return textFlowDirection;
            }
            set
            {
                textFlowDirection = value;
            }
        }

        /// <summary>
        /// Gets the use landing gap option295.
        /// </summary>
        /// <value>
        /// The use landing gap option295.
        /// </value>
        [CadBool(CadEntityAttribute.Cad295,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool ToleranceEnabled 
        {
            // Code 295.
            get
            {
                return landingGapOption;
            }
            set
            {
                landingGapOption = value;
            }
        }

        /// <summary>
        /// Gets the use dog leg option296.
        /// </summary>
        /// <value>
        /// The use dog leg option296.
        /// </value>
        [CadBool(CadEntityAttribute.Cad296,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool AlternateUnitsEnabled 
        {
            // Code 296.
            get
            {
                return dogLegOption;
            }
            set
            {
                dogLegOption = value;
            }
        }

        /// <summary>
        /// Gets the use arrow swap option297.
        /// </summary>
        /// <value>
        /// The use arrow swap option297.
        /// </value>
        [CadBool(CadEntityAttribute.Cad297,
            CadParameterType.Optional, 
            "AcDbDimensionObjectContextData", 
            HasDefaultValue = true)]
        internal bool ForceLineInside 
        {
            // Code 297. The boolean codes 291 to 298 are each mapped to a separate property, and
            // code 293 to 298 are not in a single bit field.
            get
            {
                return arrowSwapOption;
            }
            set
            {
                arrowSwapOption = value;
            }
        }

    }
}
