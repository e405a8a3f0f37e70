using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// An <strong><span>IfcCompressorType</span></strong> defines a standardized type of an <span>IfcCompressor</span>.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcCompressorType.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCompressorType4X3 : IfcFlowMovingDeviceType4X3
	{		
        /// <summary>
        /// Nullable like the occurrence's field, so a type object read without a predefined type
        /// keeps null rather than falling back to the enum's first member.
        /// </summary>
        private IfcCompressorTypeEnum4X3? _predefinedType;
		/// <summary>
		/// Identifies the predefined types of a compressor element from which the type required may be set.
		/// </summary>
		[EntityAttribute]
		public IfcCompressorTypeEnum4X3? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; }} 
	}
}
