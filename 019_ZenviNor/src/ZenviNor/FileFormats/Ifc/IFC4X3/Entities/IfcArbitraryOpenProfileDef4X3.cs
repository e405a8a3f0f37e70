using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A profile defined by an arbitrary open bounded curve.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcArbitraryOpenProfileDef4X3 : IfcProfileDef4X3, IIfcContainerItem, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        #region Fields
        
        private IfcBoundedCurve4X3 _curve;
        #endregion
        #region Interface implementation
        
        ICurve IIfcContainerItem.GetOwner()
        {
            return this.Curve;
        }

        #endregion
        
        #region Properties
        
        /// <summary>
        /// The open curve that defines this profile.
        /// </summary>
        [EntityAttribute]
        public IfcBoundedCurve4X3 Curve
        {
            get
            {
                return this._curve;
            }
            set
            {
                this._curve = value;
            }
        }
        #endregion
    }
}
