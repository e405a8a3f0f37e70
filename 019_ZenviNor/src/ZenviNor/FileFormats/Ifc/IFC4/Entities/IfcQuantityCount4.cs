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
	///                         IfcQuantityCount4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The quantity set IfcQuantityCount provides information about a count as part of a set of engineering quantities
	/// associated with a particular product type or occurrence.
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
	public class IfcQuantityCount4 : IfcPhysicalSimpleQuantity4
	{
        #region Fields
        private IfcCountMeasure4 countValue;
        private IfcLabel4 formula;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcCountMeasure4 CountValue { get { return this.countValue; } set { this.countValue = value; } }

		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcLabel4 Formula { get { return this.formula; } set { this.formula = value; } }
        #endregion
    }
}
