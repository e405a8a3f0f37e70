/*
 * An IFC4 half-space solid that also carries an enclosing box. IfcBoundingBox4 is a class, so
 * Enclosure holds a reference: the same box can be shared with other entities, and changes to it
 * show through here.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBoxedHalfSpace4 : IfcHalfSpaceSolid4
	{
		private IfcBoundingBox4 enclosure;

		[EntityAttribute]
		public IfcBoundingBox4 Enclosure
		{
			get
			{
				return enclosure;
			}
			set
			{
				enclosure = value;
			}
		}
	}
}
