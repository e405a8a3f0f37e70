using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveBoundedPlane2X3 : IfcBoundedSurface2X3
    {
		#region Private Fields

		private IfcPlane2X3 fxsv;
		private IfcCurve2X3 fxsw;
		private IfcCollection<IfcCurve2X3> fxsx;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public IfcPlane2X3 BasisSurface
        {
            get
            {
                return this.fxsv;
            }
            set
            {
                this.fxsv = value;
            }
        }

        [EntityAttribute]
        public IfcCurve2X3 OuterBoundary
        {
            get
            {
                return this.fxsw;
            }
            set
            {
                this.fxsw = value;
            }
        }

        [EntityAttribute]
		[TypeReference(TargetType = typeof(IfcCurve2X3))]
        public IfcCollection<IfcCurve2X3> InnerBoundaries
        {
            get
            {
                return this.fxsx;
            }
            set
            {
				this.fxsx = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
