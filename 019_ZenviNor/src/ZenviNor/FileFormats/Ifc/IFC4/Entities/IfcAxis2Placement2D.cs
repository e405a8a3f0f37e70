using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis2Placement2D : IfcPlacement, IIfcAxis2Placement2D
    {
        #region Attributes

        private IfcDirection refDirection;
            #endregion


        #region IfcAxis2Placement2D
    
        IIfcDirection IIfcAxis2Placement2D.GetRefDirection()
        {
            return RefDirection;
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
