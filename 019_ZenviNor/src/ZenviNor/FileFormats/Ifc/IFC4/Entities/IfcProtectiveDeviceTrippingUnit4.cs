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
	///                         IfcProtectiveDeviceTrippingUnit4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// A judgemental piece of apparatus not necessarily capable of making, carrying, and breaking specified fault, which is judging the condition of
	/// an electrical system and is initiating the operation of a switching device. (IEC 60050-441-14-43); EN 60947-2:2017). It may be a standalone
	/// device with protective relay function and trip mechanism (IEC 60755:2017).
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
	public class IfcProtectiveDeviceTrippingUnit4 : IfcDistributionControlElement4
	{
        #region Fields
        private IfcProtectiveDeviceTrippingUnitTypeEnum4? predefinedType;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcProtectiveDeviceTrippingUnitTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        #endregion
    }
}
