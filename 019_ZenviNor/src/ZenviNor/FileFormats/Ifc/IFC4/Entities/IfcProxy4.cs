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
	///                         IfcProxy4
	///                     </strong>
	///                     <div class="panel-body">
	///                         <p>
	///                             <p>
	/// The IfcProxy represents any element that is not known at time of export in the exchange file.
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
	public class IfcProxy4 : IfcProduct4
	{
        #region Fields
        private IfcObjectTypeEnum4? proxyType;
        private IfcLabel4 tag;
        #endregion
        #region Properties
		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcObjectTypeEnum4? ProxyType { get { return this.proxyType; } set { this.proxyType = value; } }

		///
		/// <summary>
		///     Attribute EXPLICIT
		/// </summary>
		///
		[EntityAttribute]
		public IfcLabel4 Tag { get { return this.tag; } set { this.tag = value; } }
        #endregion
    }
}
