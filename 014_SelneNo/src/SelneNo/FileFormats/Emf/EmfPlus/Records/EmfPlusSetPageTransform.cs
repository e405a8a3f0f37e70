using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Page Transform record.
    /// </summary>
    public sealed class EmfPlusSetPageTransform : EmfPlusTerminalServerRecordType
    {
        #region Fields

        /// <summary>
        /// The scale is zero until assigned and is stored as given. The unit comes from Flags
        /// through the read-only PageUnit, so only the scale can be changed here.
        /// </summary>
        private float mPageScale;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value of one of the EmfPlusUnitType values that specifies the unit of measurement for the page.
        /// </summary>
        public EmfPlusUnitType PageUnit => (EmfPlusUnitType)GetFlagsValue();

        /// <summary>
        /// Gets or sets the scale factor between world units and page units. This value must be a positive real number
        /// </summary>
        public float PageScale
        {
            get => mPageScale;
            set => mPageScale = value;
        }

        #endregion
    }
}
