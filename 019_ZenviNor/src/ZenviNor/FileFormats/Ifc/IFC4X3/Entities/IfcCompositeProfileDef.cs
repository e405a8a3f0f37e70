/*
 * Profile definition composed of other profile definitions plus a label. The interface view
 * returns the same profiles typed as IIfcProfileDef, and since this class is an IfcProfileDef,
 * composites can contain composites.
 */
using System.Linq;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompositeProfileDef : IfcProfileDef, IIfcCompositeProfileDef, IIfcProfileDef, IIfcEntity, IDrawingEntity
	{
		IfcCollection<IfcProfileDef> profiles;
		Types.IfcLabel label;
		
		/// <summary>
		/// The identity lambda relies on IfcProfileDef converting implicitly to IIfcProfileDef, so
		/// unlike a downcast it cannot fail for any element.
		/// </summary>
		IfcCollection<IIfcProfileDef> IIfcCompositeProfileDef.GetProfiles() => Profiles.Select<IIfcProfileDef>(profile => profile);
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(IfcProfileDef))]
		public IfcCollection<IfcProfileDef> Profiles { get { return profiles; } set { profiles = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcLabel Label { get { return label; } set { label = value; } }
	}
}
