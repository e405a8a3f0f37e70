using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Describes failure condition for the structural connection. 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcForceMeasure tensionFailureX;
        private IfcForceMeasure tensionFailureY;
        private IfcForceMeasure tensionFailureZ;
        private IfcForceMeasure compressionFailureX;
        private IfcForceMeasure compressionFailureY;
        private IfcForceMeasure compressionFailureZ;

        /// <summary>
        /// Component of attribute TensionFailureX.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure TensionFailureX { get => tensionFailureX; set => tensionFailureX = value; }

        /// <summary>
        /// Component of attribute TensionFailureY.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure TensionFailureY { get => tensionFailureY; set => tensionFailureY = value; }

        /// <summary>
        /// Component of attribute TensionFailureZ.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure TensionFailureZ { get => tensionFailureZ; set => tensionFailureZ = value; }

        /// <summary>
        /// Component of attribute CompressionFailureX.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure CompressionFailureX { get => compressionFailureX; set => compressionFailureX = value; }

        /// <summary>
        /// Component of attribute CompressionFailureY.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure CompressionFailureY { get => compressionFailureY; set => compressionFailureY = value; }

        /// <summary>
        /// Component of attribute CompressionFailureZ.
        /// </summary>
        [EntityAttribute]
        public IfcForceMeasure CompressionFailureZ { get => compressionFailureZ; set => compressionFailureZ = value; }

        #endregion
    }
}
