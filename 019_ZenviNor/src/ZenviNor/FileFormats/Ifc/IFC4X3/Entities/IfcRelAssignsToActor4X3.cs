/*
 * Assigns the related objects inherited from IfcRelAssigns4X3 to a single actor, and stores a role
 * in ActingRole. The two fields are independent: setting the actor leaves the role untouched, and
 * neither setter checks its value.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAssignsToActor4X3 : IfcRelAssigns4X3
	{
		private IfcActor4X3 relatingActor;
		private IfcActorRole4X3 actingRole;

		[EntityAttribute]
		public IfcActor4X3 RelatingActor
		{
			get
			{
				return this.relatingActor;
			}
			set
			{
				this.relatingActor = value;
			}
		}

		[EntityAttribute]
		public IfcActorRole4X3 ActingRole
		{
			get
			{
				return this.actingRole;
			}
			set
			{
				this.actingRole = value;
			}
		}
	}
}
