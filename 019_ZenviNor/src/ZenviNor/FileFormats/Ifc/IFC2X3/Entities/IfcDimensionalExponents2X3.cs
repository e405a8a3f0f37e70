using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcDimensionalExponents
    /// 
    /// </summary>
    /// 
    /// <remarks>
    /// The dimensional exponents define for which powers the seven base physical quantities are included in a compound physical quantity. 
    /// This data structure is used to define unit types.
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionalExponents2X3 : IfcEntityBase
    {
		#region Private Fields

		private long fxtx;
		private long fxty;
		private long fxtz;
		private long fxua;
		private long fxub;
		private long fxuc;
		private long fxud;

		#endregion

        #region Xbim Properties

        [EntityAttribute]
        public long LengthExponent
        {
            get
            {
                return this.fxtx;
            }
            set
            {
                this.fxtx = value;
            }
        }

        [EntityAttribute]
        public long MassExponent
        {
            get
            {
                return this.fxty;
            }
            set
            {
                this.fxty = value;
            }
        }

        [EntityAttribute]
        public long TimeExponent
        {
            get
            {
                return this.fxtz;
            }
            set
            {
                this.fxtz = value;
            }
        }

        [EntityAttribute]
        public long ElectricCurrentExponent
        {
            get
            {
                return this.fxua;
            }
            set
            {
                this.fxua = value;
            }
        }

        [EntityAttribute]
        public long ThermodynamicTemperatureExponent
        {
            get
            {
                return this.fxub;
            }
            set
            {
                this.fxub = value;
            }
        }

        [EntityAttribute]
        public long AmountOfSubstanceExponent
        {
            get
            {
                return this.fxuc;
            }
            set
            {
                this.fxuc = value;
            }
        }

        [EntityAttribute]
        public long LuminousIntensityExponent
        {
            get
            {
                return this.fxud;
            }
            set
            {
                this.fxud = value;
            }
        }

		#endregion
        #region Constructor

        #endregion
	}
}
