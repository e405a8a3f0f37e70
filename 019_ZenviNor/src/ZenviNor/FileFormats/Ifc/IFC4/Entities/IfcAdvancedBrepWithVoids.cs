using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAdvancedBrepWithVoids</strong><para>
	/// A logical (point-set) union of zones, with voids.
	/// <para>The ifcAdvancedBrepWithVoids defines a logical union of zones (with voids) into a single zone, using the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAdvancedBrep4" /> as outer boundary, which is amended by the inner void boundaries (closed shells).</para>
	/// <para>The geometric operation resulting in this type is the regularized logical (point-set) union of all operand volumes (each being a zone defined by its outer boundary, complemented by a set of its voids). Resultant comprised of the interiors of all operand volumes and the volume boundaries of the point-set union of operand volumes. If the point-set union generates a volume outside the outer boundary, only the volume inside the outer boundary is retained.</para>
	/// <para>Refer to the representation schema documentation for the formal definition of interiors and volume boundaries.</para>
	/// <para><U><B>NOTE:</B></U> The advanced B-Rep defined by the ifcAdvancedBrepWithVoid is particular well suited to describe the 3D shape of <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOpeningElement4" /> (a <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOpeningElement4" /> subtracted from a product attaches, as <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelVoidsElement4" /> and consume the opening shape.</para></para></strong></summary>
	/// <remarks>
	///   <para>
	///     <strong>Definition from IAI documentation</strong>: The ifcAdvancedBrepWithVoids defines a logical union of zones (with voids) into a single zone, using the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAdvancedBrep4" /> for its outer boundary, which is amended by the inner void boundaries (closed shells).</para>
	///   <para>The geometric operation resulting in this type is the regularized logical (pointset) union of all operand volumes (each being a zone defined by its outer boundary, complemented by a set of its voids); resultant comprised of the interiors of all operand volumes and the volume boundaries of the pointset union of operand volumes. If the pointset union generates a volume outside the outer boundary, only the volume inside the outer boundary is retained.</para>
	///   <para>Refer to the Representation schema documentation for the formal definition of interiors and volume boundaries.</para>
	///   <para>
	///     <strong>NOTE</strong> The advanced B-Rep defined by the ifcAdvancedBrepWithVoids is particular well suited to describe the 3D shape of IfcOpeningElement (a IfcOpeningElement subtracted from a product attached as IfcRelVoidsElement) and consume the opening shape.</para>
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAdvancedBrepWithVoids4 : IfcAdvancedBrep4
	{
		private IfcCollection<IfcClosedShell4> voids;
		/// <summary>Interface description: <strong>Voids</strong><para>
		/// Set of closed shells representing the inner void boundaries.
		/// </para>
		/// </summary>
		/// <remarks>
		///   <para>
		///     <strong>Definition from ISO/CD 10303-42:1992</strong>: The list of zones that represent the voids inside IfcAdvancedBrepWithVoids.Outer.</para>
		/// </remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcClosedShell4))]
		public IfcCollection<IfcClosedShell4> Voids
		{
			get
			{
				return voids;
			}
			set
			{
				voids = value;
			}
		}
	}
}
