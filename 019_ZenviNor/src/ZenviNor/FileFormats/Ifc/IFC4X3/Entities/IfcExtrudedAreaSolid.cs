using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Constructed by moving (sweeping) an area along a straight line by a given distance.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExtrudedAreaSolid : IfcSweptAreaSolid, rmg, jmn, sxu, bzb, uui, IIfcEntity, IDrawingEntity
    {
        #region Metadata

        // Explicit Interface Attributes

        aqj rmg.__nfd93900a31b733c847d4ce38()
        {
            return ExtrudedDirection;
        }

        double rmg.__n6f6e34b19ce899051fe06880()
        {
            return Depth.Value.Value;
        }

        #endregion

        #region Attributes

        private IfcDirection extrudedDirection;
        private IfcPositiveLengthMeasure depth;

        /// <summary>
        /// Component of attribute ExtrudedDirection.
        /// </summary>
        [EntityAttribute]
        public IfcDirection ExtrudedDirection { get => extrudedDirection; set => extrudedDirection = value; }

        /// <summary>
        /// Component of attribute Depth.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure Depth { get => depth; set => depth = value; }

        #endregion
    }
}
