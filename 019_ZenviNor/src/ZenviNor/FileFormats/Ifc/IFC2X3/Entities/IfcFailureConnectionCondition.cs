using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcFailureConnectionCondition allows to define limiting forces at a structural connection. For each direction the limit of compression or tension may be specified separately.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcFailureConnectionCondition;' 'ENTITY IfcFailureConnectionCondition  SUBTYPE OF IfcStructuralConnectionCondition;   TensionFailureX :   OPTIONAL IfcForceMeasure;  TensionFailureY :   OPTIONAL IfcForceMeasure;  TensionFailureZ :   OPTIONAL IfcForceMeasure;  CompressionFailureX :   OPTIONAL IfcForceMeasure;  CompressionFailureY :   OPTIONAL IfcForceMeasure;  CompressionFailureZ :   OPTIONAL IfcForceMeasure; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
    {
        #region Explicit attribute fields
        private IfcForceMeasure mTensionFailureX;
        private IfcForceMeasure mTensionFailureY;
        private IfcForceMeasure mTensionFailureZ;
        private IfcForceMeasure mCompressionFailureX;
        private IfcForceMeasure mCompressionFailureY;
        private IfcForceMeasure mCompressionFailureZ;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcForceMeasure TensionFailureX {
            get { return mTensionFailureX; }
            set { mTensionFailureX = value; }
        }
        
        [PropertyAttribute]
        public IfcForceMeasure TensionFailureY {
            get { return mTensionFailureY; }
            set { mTensionFailureY = value; }
        }
        
        [PropertyAttribute]
        public IfcForceMeasure TensionFailureZ {
            get { return mTensionFailureZ; }
            set { mTensionFailureZ = value; }
        }
        
        [PropertyAttribute]
        public IfcForceMeasure CompressionFailureX {
            get { return mCompressionFailureX; }
            set { mCompressionFailureX = value; }
        }
        
        [PropertyAttribute]
        public IfcForceMeasure CompressionFailureY {
            get { return mCompressionFailureY; }
            set { mCompressionFailureY = value; }
        }
        
        [PropertyAttribute]
        public IfcForceMeasure CompressionFailureZ {
            get { return mCompressionFailureZ; }
            set { mCompressionFailureZ = value; }
        }
        #endregion
    }
}
