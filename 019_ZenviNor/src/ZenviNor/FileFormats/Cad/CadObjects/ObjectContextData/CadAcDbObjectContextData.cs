using ZenviNor.FileFormats.Cad.CadConsts;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadBaseObject" />
    [ComVisible(false)]
    public class CadAcDbObjectContextData : CadBaseObject
    {
        #region Fields

        private bool? isFlagSet;
        /// <summary>
        /// short.MinValue marks "no value", so OverrideFlags reads as null on a new instance and a
        /// real value of -32768 cannot be stored.
        /// </summary>
        private short overrideFlags = short.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbObjectContextData" /> class.
        /// </summary>
        public CadAcDbObjectContextData()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the override flags of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbObjectContextData")]
        internal short? OverrideFlags
        {
            // Example: after OverrideFlags = 5 this returns 5; after it is set to null or to
            // -32768 it returns null.
            get => overrideFlags == short.MinValue ? (short?)null : overrideFlags;
            set => overrideFlags = value.GetValueOrDefault(short.MinValue);
        }

        /// <summary>
        /// Gets or sets the is flag set of the value.
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadParameterType.Optional, "AcDbObjectContextData")]
        internal bool? IsFlagSet
        {
            // Null means the group 290 value was never read or set; unlike OverrideFlags, this
            // field keeps a real null.
            get => isFlagSet;
            set => isFlagSet = value;
        }

        #endregion
    }
}
