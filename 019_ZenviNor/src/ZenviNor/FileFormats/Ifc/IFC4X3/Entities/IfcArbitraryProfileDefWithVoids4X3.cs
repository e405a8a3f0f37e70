using ZenviNor.FileFormats.Ifc.Collections;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A parameterized area that is defined by arbitrary outer closed curve and several inner closed void curves.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcArbitraryProfileDefWithVoids4X3 : IfcArbitraryClosedProfileDef4X3
    {
        #region Fields
        
        private IfcCollection<IfcCurve4X3> _innerCurves;
        #endregion
        #region Properties
        
        /// <summary>
        /// Closed curves that are void within the outer closed curve.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCurve4X3))]
        public IfcCollection<IfcCurve4X3> InnerCurves
        {
            get
            {
                return this._innerCurves;
            }
            set
            {
                this._innerCurves = value;
            }
        }
        #endregion
    }
}
