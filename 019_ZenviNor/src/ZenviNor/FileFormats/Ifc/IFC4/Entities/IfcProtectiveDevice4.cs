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
	///                         IfcProtectiveDevice4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// A device, the purpose of which is to detect a fault current in a system and to initiate the operation of a switching device. (ABB
	///             ELECTRICAL INSTALLATION HANDBOOK; VOLUME 1)
	/// </p>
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
	public class IfcProtectiveDevice4 : IfcFlowController4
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
