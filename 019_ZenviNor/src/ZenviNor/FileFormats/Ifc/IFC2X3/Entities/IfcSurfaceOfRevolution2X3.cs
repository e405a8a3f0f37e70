using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceOfRevolution.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceOfRevolution2X3 : IfcSweptSurface2X3
    {
		private IfcAxis1Placement2X3 _axisPosition;
		
		/// <summary>
		/// The position of the Axis in three-dimensional space. The third axis of the local co - ordinate system is defined by the revolution axis. The local co-ordinate system is used for the placement of the SweptCurve.
		/// </summary>
        [EntityAttribute]
		public IfcAxis1Placement2X3 AxisPosition
		{
            get
			{
			    return this._axisPosition; 
			}
            set
			{
			    this._axisPosition = value; 
			}
		}
	}
}
