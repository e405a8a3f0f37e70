namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using System;

    /// <summary>
    /// Represents color field on the CAD Material
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadMaterialColor
    {
        /// <summary>
        /// A null method means no valid option was given; invalid input is stored as null rather
        /// than rejected.
        /// </summary>
        CadMaterialColorMethod? method;
        double? factor;
        int value;

        /// <summary>
        /// Type of material color. Allowed values: "Value", "Aci"
        /// <remarks>Aci is deprecated</remarks>
        /// </summary>
        public CadMaterialColorMethod? Method
        {
            get { return method; }
            set {
                // Enum.IsDefined catches casts of arbitrary integers, so an undefined value such
                // as (CadMaterialColorMethod)99 becomes null instead of throwing.
                method = (value == null || !Enum.IsDefined(typeof(CadMaterialColorMethod), (CadMaterialColorMethod)value)) ?
                    (CadMaterialColorMethod?)null :
                    value;
            }
        }
        /// <summary>
        /// <para>Raw value.</para><para>In MAP files this property contains:</para>
        /// <para></para><listheader><term>code 420 - true color value</term></listheader>
        /// <para></para><listheader><term>code 430 - ACI color value (for DXF files this property value will be properly converted to <see cref="Factor"/> field)</term></listheader>
        /// </summary>
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }
        /// <summary>
        /// IMPORTANT REMARK: This field is used in verion 13 and newer.
        /// Color used for ambient.
        /// Value of the factor is limited: in order to produce valid image, factor must be greater than or equal to 0 and lower or equal to 1.
        /// Values outside this range will be replaced with 1.
        /// </summary>
        public double? Factor {
            get {
                return factor;
            }
            set {
                // Out-of-range input is clamped to 1, not to the nearest bound: -0.2 and 1.5 both
                // store 1, while 0 and 1 are kept; null stays null.
                factor = (value == null) ? null : (value < 0 || value > 1) ? 1 : value;
            }
        }
    }
}
