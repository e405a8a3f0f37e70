using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// An elementary surface with a circular cross section and infinite, open, length. The Position attribute defines the origin of the cylinder, and the .Z. axis of that position its axis. The cross-section of the cylinder is a circle of radius Radius, and the center C of that circle is the origin of the circle&apos;s parameterization.
    /// 
    /// The 3D surface is parameterized using a length measure `u&apos; as the distance from the circle&apos;s center C to the cylinder`s plane (plane normal to the axis) that passes through the point parameterized by 2D vector `v&apos; and a plane angle `v&apos; measured around the axis in an anticlockwise direction when viewed down the axis in the direction from the midpoint towards the cylinder`s plane (also measured in an anticlockwise sense); `u&apos; values of zero correspond to the cylinder&apos;s plane (therefore points in 3D also parameterized by pair (0., v)).
    /// 
    /// Coincident 3D points will be generated for values of parameter `v&apos; that differ by multiples of 2.*PI. 
    /// 
    /// Figure 5 illustrates localization and parameterization of an IfcCylindricalSurface.
    /// HISTORY New entity in IFC Release 2x
    ///
    /// Inherited Types: 
    /// 			IfcElementarySurface.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCylindricalSurface4X3 : IfcElementarySurface4X3
	{

		private IfcPositiveLengthMeasure4X3 _mRadius;
		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 Radius { get { return _mRadius; } set { _mRadius = value; } }
	}
}
