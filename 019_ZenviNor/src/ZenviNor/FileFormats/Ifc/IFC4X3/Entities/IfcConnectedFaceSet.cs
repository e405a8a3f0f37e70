/*
 * Set of connected faces stored as a collection of IfcFace. An interface view returns the same
 * faces typed as IIfcFace.
 */
using System.Linq;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem, IIfcConnectedFaceSet, IIfcTopologicalRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		IfcCollection<IfcFace> cfsFaces;
		
		/// <summary>
		/// This is an identity lambda. IfcFace converts implicitly to IIfcFace, so no element can
		/// fail a cast here.
		/// </summary>
		IfcCollection<IIfcFace> IIfcConnectedFaceSet.GetCfsFaces() => CfsFaces.Select<IIfcFace>(face => face);
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(IfcFace))]
		public IfcCollection<IfcFace> CfsFaces { get { return cfsFaces; } set { cfsFaces = value; } }
	}
}
