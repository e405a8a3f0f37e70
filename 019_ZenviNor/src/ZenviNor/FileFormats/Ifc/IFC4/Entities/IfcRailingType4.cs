using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// <summary>
	///     <p>
	///         <p>
	///             <div class="definitions">
	///                 <div class="definition">
	///                     <strong>
	///                         IfcRailingType4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The type object IfcRailingType defines a particular type that is common to all occurrences that share the same defining
	/// type. It carries information that is common for all these objects.
	/// </p>
	/// <p>
	/// A barrier, generally slender in proportion to its length, which is used for protective or ornamental purposes.
	/// </p></p>
	///                         </p>
	///                     </div>
	///                 </div>
	///             </div>
	///         </p>
	///     </p>
	/// </summary>
	/// 
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcRailingType4 : IfcBuildingElementType4
	{
        #region Fields
        private IfcRailingTypeEnum4? predefinedType;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcRailingTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        #endregion
    }
}
