using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcprofileresource/lexical/ifctrapeziumprofiledef.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTrapeziumProfileDef : IfcParameterizedProfileDef, IIfcTrapeziumProfileDef, IIfcParameterizedProfileDef, IIfcProfileDef, IIfcEntity, IDrawingEntity
    {
        #region Interface Implementation
        double IIfcTrapeziumProfileDef.GetBottomXDim() { return this.BottomXDim.Value.Value; }
        double IIfcTrapeziumProfileDef.GetYDim() { return this.YDim.Value.Value; }
        double IIfcTrapeziumProfileDef.GetTopXOffset() { return this.TopXOffset.Value; }
        double IIfcTrapeziumProfileDef.GetTopXDim() { return this.TopXDim.Value.Value; }
        #endregion
        #region Fields
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure _bottomXDim;
        /// <summary>
        /// The length of the base of the trapezium (the side of the trapezium lying along the x-axis).&#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure BottomXDim
        {
        get
        {
            return this._bottomXDim;
        }
        set
        {
          _bottomXDim = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure _topXDim;
        /// <summary>
        /// the width of the parallel side of the trapezium, i.e. the second opposite side that is parallel to the first side (base) of the trapezium lying along the x-axis.&#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure TopXDim
        {
        get
        {
            return this._topXDim;
        }
        set
        {
          _topXDim = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure _yDim;
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure YDim
        {
        get
        {
            return this._yDim;
        }
        set
        {
          _yDim = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure _topXOffset;
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure TopXOffset
        {
        get
        {
            return this._topXOffset;
        }
        set
        {
          _topXOffset = value;
        }
        }
        #endregion
    } // class
} // namespace
