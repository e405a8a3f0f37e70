using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <inheritdoc />
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionChamberElementType2X3 : IfcDistributionFlowElementType2X3
    {
		#region Private Fields

		private IfcDistributionChamberElementTypeEnum2X3? fxuf;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcDistributionChamberElementTypeEnum2X3? PredefinedType
        {
            get
            {
                return this.fxuf;
            }
            set
            {
                this.fxuf = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
