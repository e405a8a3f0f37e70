using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcEdgeFeature2X3 : IfcFeatureElementSubtraction2X3 {
        #region Private Fields
        private IfcPositiveLengthMeasure2X3 featureLength; //:OPTIONAL IfcPositiveLengthMeasure        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 FeatureLength {
            get { return featureLength; } 
            set { featureLength = value; }
        }

#endregion
    }
}
