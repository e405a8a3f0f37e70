using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedProfileDef2X3 : IfcProfileDef2X3, IParentLink, IGeometryEntity
    {
        #region Interface implementations

		
		IGeometryEntity IParentLink.GetBase()
        {
            return this.ParentProfile;
        }
		
		IOperatorSource IParentLink.GetSummary()
        {
            return this.Operator;
        }
        #endregion

		#region Private Fields

		private IfcProfileDef2X3 fxtn;
		private IfcCartesianTransformationOperator2D2X3 fxto;
		private IfcLabel2X3 fxtp;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcProfileDef2X3 ParentProfile
        {
            get
            {
                return this.fxtn;
            }
            set
            {
                this.fxtn = value;
            }
        }

        [EntityAttribute]
        public IfcCartesianTransformationOperator2D2X3 Operator
        {
            get
            {
                return this.fxto;
            }
            set
            {
                this.fxto = value;
            }
        }

        [EntityAttribute]
        public IfcLabel2X3 Label
        {
            get
            {
                return this.fxtp;
            }
            set
            {
                this.fxtp = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
