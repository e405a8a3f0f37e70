using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcController: IfcDistributionControlElement
	{
		/// <summary>
		/// Identifies the predefined types of a controller element from which the type required may be set.
		/// </summary>
		private IfcControllerTypeEnum? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a controller element from which the type required may be set.
		/// </summary>
		[IfcProperty]
		public IfcControllerTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcController
} // namespace
