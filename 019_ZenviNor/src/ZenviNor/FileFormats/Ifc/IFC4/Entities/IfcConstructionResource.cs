using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcConstructionResource: IfcResource
	{
		/// <summary>
		/// Indicates the time usage of the construction resource.
		/// </summary>
		private IfcResourceTime _usage;
		/// <summary>
		/// Indicates the amount of costs assigned for using the resource.
		/// </summary>
		private IfcCollection<IfcAppliedValue> _baseCosts;
		/// <summary>
		/// Indicates quantity related assignment of the construction resource.
		/// </summary>
		private IfcPhysicalQuantity _baseQuantity;
		/// <summary>
		/// Indicates the time usage of the construction resource.
		/// </summary>
		[IfcProperty]
		public IfcResourceTime Usage 
		{ 
			get { return _usage; }
			set { _usage = (value);}
		}
		/// <summary>
		/// Indicates the amount of costs assigned for using the resource.
		/// </summary>
		[IfcProperty]
		[IfcCollectionItem(ItemType = typeof(IfcAppliedValue))]
		public IfcCollection<IfcAppliedValue> BaseCosts 
		{ 
			get { return _baseCosts; }
			set { _baseCosts = (value);}
		}
		/// <summary>
		/// Indicates quantity related assignment of the construction resource.
		/// </summary>
		[IfcProperty]
		public IfcPhysicalQuantity BaseQuantity 
		{ 
			get { return _baseQuantity; }
			set { _baseQuantity = (value);}
		}


	} // class IfcConstructionResource
} // namespace
