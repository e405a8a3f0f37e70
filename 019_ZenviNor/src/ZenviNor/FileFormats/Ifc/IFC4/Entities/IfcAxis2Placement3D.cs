using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2Placement3D : IfcPlacement, IIfcAxis2Placement3D
    {
        #region Attributes

        private IfcDirection axis;
        private IfcDirection refDirection;
        #endregion


        #region IfcAxis2Placement3D
    
        IIfcDirection IIfcAxis2Placement3D.GetAxis()
        {
            return Axis;
        }
    
        IIfcDirection IIfcAxis2Placement3D.GetRefDirection()
        {
            return RefDirection;
        }
    
        /// <summary>
        /// Corresponds to IFC attribute Axis
        /// </summary>
        [IfcAttribute]
        public IfcDirection Axis
        {
            get { return axis; }
            set { axis = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute RefDirection
        /// </summary>
        [IfcAttribute]
        public IfcDirection RefDirection
        {
            get { return refDirection; }
            set { refDirection = value; }
        }

        #endregion
    }

}
