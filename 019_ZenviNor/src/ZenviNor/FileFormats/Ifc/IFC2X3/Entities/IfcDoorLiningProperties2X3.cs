using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDoorLiningProperties2X3 : IfcPropertySetDefinition2X3 {
        #region Private Fields
        private IfcPositiveLengthMeasure2X3 liningDepth; //:IfcPositiveLengthMeasure
        private IfcPositiveLengthMeasure2X3 liningThickness; //:IfcPositiveLengthMeasure
        private IfcPositiveLengthMeasure2X3 thresholdDepth; //:IfcPositiveLengthMeasure
        private IfcPositiveLengthMeasure2X3 thresholdThickness; //:IfcPositiveLengthMeasure
        private IfcPositiveLengthMeasure2X3 transomThickness; //:IfcPositiveLengthMeasure
        private IfcLengthMeasure2X3 transomOffset; //:IfcLengthMeasure
        private IfcLengthMeasure2X3 liningOffset; //:IfcLengthMeasure
        private IfcLengthMeasure2X3 thresholdOffset; //:IfcLengthMeasure
        private IfcPositiveLengthMeasure2X3 casingThickness; //:IfcPositiveLengthMeasure
        private IfcPositiveLengthMeasure2X3 casingDepth; //:IfcPositiveLengthMeasure
        private IfcShapeAspect2X3 shapeAspectStyle; //:IfcShapeAspect        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 LiningDepth {
            get { return liningDepth; } 
            set { liningDepth = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 LiningThickness {
            get { return liningThickness; } 
            set { liningThickness = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 ThresholdDepth {
            get { return thresholdDepth; } 
            set { thresholdDepth = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 ThresholdThickness {
            get { return thresholdThickness; } 
            set { thresholdThickness = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 TransomThickness {
            get { return transomThickness; } 
            set { transomThickness = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 TransomOffset {
            get { return transomOffset; } 
            set { transomOffset = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 LiningOffset {
            get { return liningOffset; } 
            set { liningOffset = value; }
        }

        [EntityAttribute]
        public IfcLengthMeasure2X3 ThresholdOffset {
            get { return thresholdOffset; } 
            set { thresholdOffset = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 CasingThickness {
            get { return casingThickness; } 
            set { casingThickness = value; }
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 CasingDepth {
            get { return casingDepth; } 
            set { casingDepth = value; }
        }

        [EntityAttribute]
        public IfcShapeAspect2X3 ShapeAspectStyle {
            get { return shapeAspectStyle; } 
            set { shapeAspectStyle = value; }
        }

#endregion

#region Constructors
        public IfcDoorLiningProperties2X3() {}

        #endregion
    }
}
