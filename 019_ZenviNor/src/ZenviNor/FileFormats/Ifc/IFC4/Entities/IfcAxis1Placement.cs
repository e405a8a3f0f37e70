using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAxis1Placement : IfcPlacement
    {
        #region Attributes

        private IfcDirection axis;
            #endregion


        #region IfcAxis1Placement

        /// <summary>
        /// Corresponds to IFC attribute Axis
        /// </summary>
        [IfcAttribute]
        public IfcDirection Axis
        {
            get { return axis; }
            set { axis = value; }
        }

        #endregion
    }

}
