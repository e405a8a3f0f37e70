using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A <strong><span>Condenser</span></strong> is a device that is used to dissipate heat, typically by condensing a substance such as a refrigerant from its gaseous to its liquid state.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcCondenser.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCondenser4X3 : IfcEnergyConversionDevice4X3
	{		
		/// <summary>
		/// Nullable so a condenser with no predefined type in the file stays null instead of taking
		/// the enum's default member, which would read as a real choice.
		/// </summary>
		private IfcCondenserTypeEnum4X3? _predefinedType;
		/// <summary>
		/// Specifies the predefined type of the condenser, see <code>IfcCondenserTypeEnum</code>.
		/// </summary>
		[EntityAttribute]
		public IfcCondenserTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
