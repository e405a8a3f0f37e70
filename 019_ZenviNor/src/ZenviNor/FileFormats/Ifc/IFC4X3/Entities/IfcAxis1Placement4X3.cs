using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <seealso>
    ///     <cref>IfcPlacement</cref>
    /// </seealso>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis1Placement4X3 : IfcPlacement4X3
    {
        #region Fields
        
        private IfcDirection4X3 _axis;
        #endregion
        #region Properties
        
        /// <summary>
        /// The direction of the local Z axis.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4X3 Axis
        {
            get
            {
                return this._axis;
            }
            set
            {
                this._axis = value;
            }
        }
        #endregion
    }
}
