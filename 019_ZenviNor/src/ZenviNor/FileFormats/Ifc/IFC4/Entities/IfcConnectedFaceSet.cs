using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// A set of faces that are connected by their edges.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem, IConnectedFaceSet, ITopologicalRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		private IfcCollection<IfcFace> cfsFaces;
		
		IfcCollection<IFace> IConnectedFaceSet.GetFaces()
		{
			return CfsFaces.Select<IFace>(face => face);
		}
			
		/// 
		/// The set of faces connected by their edges. 
		/// 
		[IfcPropertyMetadata(ItemType = typeof(IfcFace))]
		[IfcEntityProperty]
		public IfcCollection<IfcFace> CfsFaces 
		{
			get { return cfsFaces; }
			set { this.cfsFaces = value; }
		}
	}
}
