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
	///                         IfcPump4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// A device, typically electrically powered, which is designed to add mechanical energy to a liquid or slurry resulting in fluid flow.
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
	public class IfcPump4 : IfcFlowMovingDevice4
	{
        #region Fields
        private IfcPumpTypeEnum4? predefinedType;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcPumpTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        #endregion
    }
}
