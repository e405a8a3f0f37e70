using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An <strong>IfcConnectedFaceSet</strong> is a set of faces such that the domain of faces together with their bounding edges and vertices is connected.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectedFaceSet.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectedFaceSet4X3 : IfcTopologicalRepresentationItem4X3, IIfcRelatedObject, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		/// <summary>
		/// Exposes the faces as block entities for generic traversal; a null CfsFaces will fail
		/// here, so it must be set before related items are asked for.
		/// </summary>
		IfcCollection<IBlockEntity> IIfcRelatedObject.GetRelatedItems()
		{
			return CfsFaces.Select<IBlockEntity>(i => i);
		}
		
		/// <summary>
		/// Faces are held in an IfcCollection, and its elements are the only items the
		/// related-items lookup reports.
		/// </summary>
		private IfcCollection<IfcFace4X3> _cfsFaces;
		/// <summary>
		/// Contains all the faces making up this connected face set.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcFace4X3))]
		public IfcCollection<IfcFace4X3> CfsFaces { get { return _cfsFaces; } set { _cfsFaces = value; }} 
	}
}
