namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextStyleTextModel : IfcEntityBase {
        
        private IfcSizeSelect textIndent;
        
        private IfcTextAlignment textAlign;
        
        private IfcTextDecoration textDecoration;
        
        private IfcSizeSelect letterSpacing;
        
        private IfcSizeSelect wordSpacing;
        
        private IfcTextTransformation textTransform;
        
        private IfcSizeSelect lineHeight;
        
        
        #region Attributes
        
        [zkb()]
        public IfcSizeSelect TextIndent {
            get {
                return this.textIndent;
            }
            set {
                this.textIndent = value;
            }
        }
        
        [zkb()]
        public IfcTextAlignment TextAlign {
            get {
                return this.textAlign;
            }
            set {
                this.textAlign = value;
            }
        }
        
        [zkb()]
        public IfcTextDecoration TextDecoration {
            get {
                return this.textDecoration;
            }
            set {
                this.textDecoration = value;
            }
        }
        
        [zkb()]
        public IfcSizeSelect LetterSpacing {
            get {
                return this.letterSpacing;
            }
            set {
                this.letterSpacing = value;
            }
        }
        
        [zkb()]
        public IfcSizeSelect WordSpacing {
            get {
                return this.wordSpacing;
            }
            set {
                this.wordSpacing = value;
            }
        }
        
        [zkb()]
        public IfcTextTransformation TextTransform {
            get {
                return this.textTransform;
            }
            set {
                this.textTransform = value;
            }
        }
        
        [zkb()]
        public IfcSizeSelect LineHeight {
            get {
                return this.lineHeight;
            }
            set {
                this.lineHeight = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextStyleWithBoxCharacteristics : IfcEntityBase {
        
        private IfcPositiveLengthMeasure boxHeight;
        
        private IfcPositiveLengthMeasure boxWidth;
        
        private IfcPlaneAngleMeasure boxSlantAngle;
        
        private IfcPlaneAngleMeasure boxRotateAngle;
        
        private IfcSizeSelect characterSpacing;
        
        
        #region Attributes
        
        [zkb()]
        public IfcPositiveLengthMeasure BoxHeight {
            get {
                return this.boxHeight;
            }
            set {
                this.boxHeight = value;
            }
        }
        
        [zkb()]
        public IfcPositiveLengthMeasure BoxWidth {
            get {
                return this.boxWidth;
            }
            set {
                this.boxWidth = value;
            }
        }
        
        [zkb()]
        public IfcPlaneAngleMeasure BoxSlantAngle {
            get {
                return this.boxSlantAngle;
            }
            set {
                this.boxSlantAngle = value;
            }
        }
        
        [zkb()]
        public IfcPlaneAngleMeasure BoxRotateAngle {
            get {
                return this.boxRotateAngle;
            }
            set {
                this.boxRotateAngle = value;
            }
        }
        
        [zkb()]
        public IfcSizeSelect CharacterSpacing {
            get {
                return this.characterSpacing;
            }
            set {
                this.characterSpacing = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcTextureCoordinate : IfcEntityBase {
        
        private bool IsReferencedBy(IfcAnnotationSurface surface) {
            if ((surface.TextureCoordinates == null)) {
                return false;
            }
            else {
                return surface.TextureCoordinates.Equals(this);
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureCoordinateGenerator : IfcTextureCoordinate {
        
        private IfcLabel mode;
        
        private IfcCollection<IfcSimpleValue> parameter;
        
        
        #region Attributes
        
        [zkb()]
        public IfcLabel Mode {
            get {
                return this.mode;
            }
            set {
                this.mode = value;
            }
        }
        
        [zkb()]
        [yzj(fsyq = typeof(IfcSimpleValue))]
        public IfcCollection<IfcSimpleValue> Parameter {
            get {
                return this.parameter;
            }
            set {
                this.parameter = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureMap : IfcTextureCoordinate {
        
        private IfcCollection<IfcVertexBasedTextureMap> textureMaps;
        
        
        #region Attributes
        
        [zkb()]
        [yzj(fsyq = typeof(IfcVertexBasedTextureMap))]
        public IfcCollection<IfcVertexBasedTextureMap> TextureMaps {
            get {
                return this.textureMaps;
            }
            set {
                this.textureMaps = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTextureVertex : IfcEntityBase {
        
        private IfcCollection<IfcParameterValue> coordinates;
        
        
        #region Attributes
        
        [zkb()]
        [yzj(fsyq = typeof(IfcParameterValue))]
        public IfcCollection<IfcParameterValue> Coordinates {
            get {
                return this.coordinates;
            }
            set {
                this.coordinates = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcThermalMaterialProperties : IfcMaterialProperties {
        
        private IfcSpecificHeatCapacityMeasure specificHeatCapacity;
        
        private IfcThermodynamicTemperatureMeasure boilingPoint;
        
        private IfcThermodynamicTemperatureMeasure freezingPoint;
        
        private IfcThermalConductivityMeasure thermalConductivity;
        
        
        #region Attributes
        
        [zkb()]
        public IfcSpecificHeatCapacityMeasure SpecificHeatCapacity {
            get {
                return this.specificHeatCapacity;
            }
            set {
                this.specificHeatCapacity = value;
            }
        }
        
        [zkb()]
        public IfcThermodynamicTemperatureMeasure BoilingPoint {
            get {
                return this.boilingPoint;
            }
            set {
                this.boilingPoint = value;
            }
        }
        
        [zkb()]
        public IfcThermodynamicTemperatureMeasure FreezingPoint {
            get {
                return this.freezingPoint;
            }
            set {
                this.freezingPoint = value;
            }
        }
        
        [zkb()]
        public IfcThermalConductivityMeasure ThermalConductivity {
            get {
                return this.thermalConductivity;
            }
            set {
                this.thermalConductivity = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcTimeSeries : IfcEntityBase {
        
        private IfcLabel name;
        
        private IfcText description;
        
        private IfcDateTimeSelect startTime;
        
        private IfcDateTimeSelect endTime;
        
        private System.Nullable<IfcTimeSeriesDataTypeEnum> timeSeriesDataType;
        
        private System.Nullable<IfcDataOriginEnum> dataOrigin;
        
        private IfcLabel userDefinedDataOrigin;
        
        private IfcUnit unit;
        
        
        #region Attributes
        
        [zkb()]
        public IfcLabel Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        [zkb()]
        public IfcText Description {
            get {
                return this.description;
            }
            set {
                this.description = value;
            }
        }
        
        [zkb()]
        public IfcDateTimeSelect StartTime {
            get {
                return this.startTime;
            }
            set {
                this.startTime = value;
            }
        }
        
        [zkb()]
        public IfcDateTimeSelect EndTime {
            get {
                return this.endTime;
            }
            set {
                this.endTime = value;
            }
        }
        
        [zkb()]
        public System.Nullable<IfcTimeSeriesDataTypeEnum> TimeSeriesDataType {
            get {
                return this.timeSeriesDataType;
            }
            set {
                this.timeSeriesDataType = value;
            }
        }
        
        [zkb()]
        public System.Nullable<IfcDataOriginEnum> DataOrigin {
            get {
                return this.dataOrigin;
            }
            set {
                this.dataOrigin = value;
            }
        }
        
        [zkb()]
        public IfcLabel UserDefinedDataOrigin {
            get {
                return this.userDefinedDataOrigin;
            }
            set {
                this.userDefinedDataOrigin = value;
            }
        }
        
        [zkb()]
        public IfcUnit Unit {
            get {
                return this.unit;
            }
            set {
                this.unit = value;
            }
        }
        #endregion

        private bool IsReferencedBy(IfcTimeSeriesReferenceRelationship relationship) {
            if ((relationship.ReferencedTimeSeries == null)) {
                return false;
            }
            else {
                return relationship.ReferencedTimeSeries.Equals(this);
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTimeSeriesReferenceRelationship : IfcEntityBase {
        
        private IfcTimeSeries referencedTimeSeries;
        
        private IfcCollection<IfcDocumentSelect> timeSeriesReferences;
        
        
        #region Attributes
        
        [zkb()]
        public IfcTimeSeries ReferencedTimeSeries {
            get {
                return this.referencedTimeSeries;
            }
            set {
                this.referencedTimeSeries = value;
            }
        }
        
        [zkb()]
        [yzj(fsyq = typeof(IfcDocumentSelect))]
        public IfcCollection<IfcDocumentSelect> TimeSeriesReferences {
            get {
                return this.timeSeriesReferences;
            }
            set {
                this.timeSeriesReferences = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTimeSeriesSchedule : IfcControl {
        
        private IfcCollection<IfcDateTimeSelect> applicableDates;
        
        private System.Nullable<IfcTimeSeriesScheduleTypeEnum> timeSeriesScheduleType;
        
        private IfcTimeSeries timeSeries;
        
        
        #region Attributes
        
        [zkb()]
        [yzj(fsyq = typeof(IfcDateTimeSelect))]
        public IfcCollection<IfcDateTimeSelect> ApplicableDates {
            get {
                return this.applicableDates;
            }
            set {
                this.applicableDates = value;
            }
        }
        
        [zkb()]
        public System.Nullable<IfcTimeSeriesScheduleTypeEnum> TimeSeriesScheduleType {
            get {
                return this.timeSeriesScheduleType;
            }
            set {
                this.timeSeriesScheduleType = value;
            }
        }
        
        [zkb()]
        public IfcTimeSeries TimeSeries {
            get {
                return this.timeSeries;
            }
            set {
                this.timeSeries = value;
            }
        }
        #endregion
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTimeSeriesValue : IfcEntityBase {
        
        private IfcCollection<IfcValue> listValues;
        
        
        #region Attributes
        
        [zkb()]
        [yzj(fsyq = typeof(IfcValue))]
        public IfcCollection<IfcValue> ListValues {
            get {
                return this.listValues;
            }
            set {
                this.listValues = value;
            }
        }
        #endregion
    }
}
