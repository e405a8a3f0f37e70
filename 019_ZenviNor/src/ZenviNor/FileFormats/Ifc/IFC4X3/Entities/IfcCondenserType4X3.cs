using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An IfcCondenserType defines commonly shared information for occurrences of condensers.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcCondenserType.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCondenserType4X3 : IfcEnergyConversionDeviceType4X3
	{		
		/// <summary>
		/// Nullable so an absent predefined type on the condenser type is kept as null and stays
		/// distinct from any declared enum value.
		/// </summary>
		private IfcCondenserTypeEnum4X3? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a condenser element from which the type required may be set.
		/// </summary>
		[EntityAttribute]
		public IfcCondenserTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
