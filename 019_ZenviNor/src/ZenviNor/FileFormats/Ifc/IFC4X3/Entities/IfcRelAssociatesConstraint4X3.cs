/*
 * Associates the inherited related objects with one constraint, plus an Intent label that travels
 * with the link. Intent and RelatingConstraint are independent fields; neither setter reads or
 * checks the other, so either may be set first.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssociatesConstraint4X3 : IfcRelAssociates4X3
	{
		private PredefinedTypes.IfcLabel4X3 intent;
		private IfcConstraint4X3 relatingConstraint;

		[EntityAttribute]
		public PredefinedTypes.IfcLabel4X3 Intent
		{
			get
			{
				return this.intent;
			}
			set
			{
				this.intent = value;
			}
		}

		[EntityAttribute]
		public IfcConstraint4X3 RelatingConstraint
		{
			get
			{
				return this.relatingConstraint;
			}
			set
			{
				this.relatingConstraint = value;
			}
		}
	}
}
