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
	///                         IfcRampFlightType4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The type object IfcRampFlightType defines a particular type that is common to all occurrences that share the same defining
	/// type. It carries information that is common for all these objects.
	/// </p>
	/// <p>
	/// A ramp flight is part of a ramp and spans between landings.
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
	public class IfcRampFlightType4 : IfcBuildingElementType4
	{
        #region Fields
        private IfcRampFlightTypeEnum4? predefinedType;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcRampFlightTypeEnum4? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        #endregion
    }
}
