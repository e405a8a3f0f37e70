using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <seealso>
    ///     <cref>IfcPlacement</cref>
    /// </seealso>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis2Placement3D4X3 : IfcPlacement4X3, IIfcLinkedEntity, IUnitEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        #region Fields
        
        private IfcDirection4X3 _axis;
        private IfcDirection4X3 _refDirection;
        #endregion
        #region Interface implementation
        
        IIfcDoubleList IIfcLinkedEntity.GetSourceValues()
        {
            return this.Axis;
        }

        IIfcDoubleList IIfcLinkedEntity.GetTargetValues()
        {
            return this.RefDirection;
        }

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
        
        /// <summary>
        /// The direction of the local X axis.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4X3 RefDirection
        {
            get
            {
                return this._refDirection;
            }
            set
            {
                this._refDirection = value;
            }
        }
        #endregion
    }
}
