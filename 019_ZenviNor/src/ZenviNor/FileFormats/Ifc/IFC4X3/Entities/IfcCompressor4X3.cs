using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A compressor is a machine for increasing the pressure in the flow medium, usually a gas, by the addition of work.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcCompressor.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCompressor4X3 : IfcFlowMovingDevice4X3
	{		
		/// <summary>
		/// Nullable so an attribute left unset in the file stays distinct from any enum member; a
		/// null means no predefined type was given for this compressor.
		/// </summary>
		private IfcCompressorTypeEnum4X3? _predefinedType;
		/// <summary>
		///  Identifies the predefined types of a compressor element.
		/// </summary>
		[EntityAttribute]
		public IfcCompressorTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
