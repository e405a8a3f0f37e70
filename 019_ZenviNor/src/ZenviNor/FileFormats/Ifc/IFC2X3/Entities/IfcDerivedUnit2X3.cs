using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedUnit2X3 : IfcEntityBase
    {
		#region Private Fields

		private IfcCollection<IfcDerivedUnitElement2X3> fxtq;
		private IfcDerivedUnitEnum2X3? fxtr;
		private IfcLabel2X3 fxts;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
		[TypeReference(TargetType = typeof(IfcDerivedUnitElement2X3))]
        public IfcCollection<IfcDerivedUnitElement2X3> Elements
        {
            get
            {
                return this.fxtq;
            }
            set
            {
				this.fxtq = value;
            }
        }

        [EntityAttribute]
        public IfcDerivedUnitEnum2X3? UnitType
        {
            get
            {
                return this.fxtr;
            }
            set
            {
                this.fxtr = value;
            }
        }

        [EntityAttribute]
        public IfcLabel2X3 UserDefinedType
        {
            get
            {
                return this.fxts;
            }
            set
            {
                this.fxts = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
