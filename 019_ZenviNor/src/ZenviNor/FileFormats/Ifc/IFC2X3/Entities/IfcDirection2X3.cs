using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDirection2X3 : IfcGeometricRepresentationItem2X3, IIfcDoubleList, IGeometricItem, IIfcCollectionOwner
    {
        #region Interface implementations

		IfcCollection<double> IIfcDoubleList.GetValues()
        {
            return this.DirectionRatios;
        }
        #endregion

		#region Private Fields

		private IfcCollection<double> fxue;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
		[TypeReference(TargetType = typeof(double))]
        public IfcCollection<double> DirectionRatios
        {
            get
            {
                return this.fxue;
            }
            set
            {
				this.fxue = value;
            }
        }
		#endregion
        #region Constructor

        #endregion
	}
}
