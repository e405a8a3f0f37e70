using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceOfLinearExtrusion.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceOfLinearExtrusion2X3 : IfcSweptSurface2X3
    {
		
		
		private IfcDirection2X3 _extrudedDirection;
		private IfcLengthMeasure2X3 _depth;
		
		/// <summary>
		/// The direction of the extrusion, relative to the co-ordinate system of the SweptCurve.
		/// </summary>
		
        [EntityAttribute]
		public IfcDirection2X3 ExtrudedDirection
		{
            get
			{
			    return this._extrudedDirection; 
			}
            set
			{
			    this._extrudedDirection = value; 
			}
		}
		
		/// <summary>
		/// The depth, over which the SweptCurve is extruded.
		/// </summary>
		
        [EntityAttribute]
		public IfcLengthMeasure2X3 Depth
		{
            get
			{
			    return this._depth; 
			}
            set
			{
			    this._depth = value; 
			}
		}
	}
}
