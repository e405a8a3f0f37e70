using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Architecture.Enum;
using ZenviNor.FileFormats.Ifc.ErrorStorage;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Querying;
using ZenviNor.FileFormats.Ifc.Utils;
using ZenviNor.FileFormats.Ifc.GeometricModelResource.Enum;
using ZenviNor.FileFormats.Ifc.GeometryResource.Enum;
using ZenviNor.FileFormats.Ifc.StructuralElementsDomain;
using ZenviNor.FileFormats.Ifc.StructuralRelatedResource;
using ZenviNor.FileFormats.Ifc.ProfilePropertyResource;
using ZenviNor.FileFormats.Ifc.QuantityResource;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource.Enum;
using ZenviNor.FileFormats.Ifc.KernelExtension;
using ZenviNor.FileFormats.Ifc.MaterialResource;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTypeObject2X3: IfcObjectDefinition2X3
	{
		private IfcLabel2X3 applicableOccurrence;
		private IfcCollection<IfcPropertySetDefinition2X3> hasPropertySets;

		[EntityAttribute()]
		public IfcLabel2X3 ApplicableOccurrence
		{
			get
			{
				return applicableOccurrence;
			}
			set
			{
            	applicableOccurrence = value;
			}
		}

		[EntityAttribute()]
		[TypeReference(TargetType = typeof(IfcPropertySetDefinition2X3))]
		public IfcCollection<IfcPropertySetDefinition2X3> HasPropertySets
		{
			get
			{
				return hasPropertySets;
			}
			set
			{
            	hasPropertySets = value;
			}
		}

		private bool IsRelationOfThisType(IfcRelDefinesByType2X3 relation)
		{
			IfcRelDefinesByType2X3 current = relation;
			if (((object) (current).RelatingType) != null)
			{
				IfcRelDefinesByType2X3 typed = relation;
				return ((typed.RelatingType).Equals(this));
			}
			else
			{
				return false;
			}
		}
	}
}
