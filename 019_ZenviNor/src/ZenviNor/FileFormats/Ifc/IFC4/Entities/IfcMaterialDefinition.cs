using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Actor;
using ZenviNor.FileFormats.Ifc.IFC4.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.IFC4.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.IFC4.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC4.Kernel;
using ZenviNor.FileFormats.Ifc.IFC4.MaterialResource;
using ZenviNor.FileFormats.Ifc.IFC4.MeasureResource;
using ZenviNor.FileFormats.Ifc.IFC4.ProcessExtension;
using ZenviNor.FileFormats.Ifc.IFC4.ProductExtension;
using ZenviNor.FileFormats.Ifc.IFC4.ProfileResource;
using ZenviNor.FileFormats.Ifc.IFC4.PropertyResource;
using ZenviNor.FileFormats.Ifc.IFC4.QuantityResource;
using ZenviNor.FileFormats.Ifc.IFC4.RepresentationResource;
using ZenviNor.FileFormats.Ifc.IFC4.StructuralAnalysisDomain;
using ZenviNor.FileFormats.Ifc.IFC4.TopologyResource;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.UtilityResource;
using ZenviNor.FileFormats.Ifc.IFC4.ArchitectureDomain;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Entity class representing IFC entity "IfcMaterialDefinition"
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcMaterialDefinition : IfcEntityBase
	{
		#region Inverse properties

		/// <summary>
		/// Gets an IEnumerary&lt;IfcRelAssociatesMaterial&gt; object containing all IfcRelAssociatesMaterial instances, wose attribute RelatingMaterial contains this IfcMaterialDefinition
		/// </summary>
		public IEnumerable<IfcRelAssociatesMaterial> HasAssociations
		{
			get
			{
				return base.Model.QueryInverse<IfcRelAssociatesMaterial>(this).Where(item => item.RelatingMaterial != null && item.RelatingMaterial.Equals(this));
			}
		}

		/// <summary>
		/// Gets an IEnumerary&lt;IfcExternalReferenceRelationship&gt; object containing all IfcExternalReferenceRelationship instances, wose attribute RelatedResourceObjects contains this IfcMaterialDefinition
		/// </summary>
		public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences
		{
			get
			{
				return base.Model.QueryInverse<IfcExternalReferenceRelationship>(this).Where(item => item.RelatedResourceObjects != null && item.RelatedResourceObjects.Select<object>(i => i.Value).Contains(this));
			}
		}

		/// <summary>
		/// Gets an IEnumerary&lt;IfcMaterialProperties&gt; object containing all IfcMaterialProperties instances, wose attribute Material contains this IfcMaterialDefinition
		/// </summary>
		public IEnumerable<IfcMaterialProperties> HasProperties
		{
			get
			{
				return base.Model.QueryInverse<IfcMaterialProperties>(this).Where(item => item.Material != null && item.Material.Equals(this));
			}
		}
		#endregion
	}
}
