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
	///                         IfcProtectiveDeviceType4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The type object IfcProtectiveDeviceType defines a particular type that is common to all occurrences that share the same
	/// defining type. It carries information that is common for all these objects.
	/// </p>
	/// <p>
	/// A device, the purpose of which is to detect a fault current in a system and to initiate the operation of a switching device. (ABB ELECTRICAL
	///             INSTALLATION HANDBOOK; VOLUME 1)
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
	public class IfcProtectiveDeviceType4 : IfcFlowControllerType4
	{
        #region Fields
        private IfcProtectiveDeviceTypeEnum4? predefinedType;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcProtectiveDeviceTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        #endregion
    }
}
