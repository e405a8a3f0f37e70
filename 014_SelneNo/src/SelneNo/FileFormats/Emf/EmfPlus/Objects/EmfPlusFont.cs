using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents font and its parameters
    /// </summary>
    public sealed class EmfPlusFont : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Font size
        /// </summary>
        private float emSize;
        /// <summary>
        /// Size unit
        /// </summary>
        private EmfPlusUnitType sizeUnit;
        /// <summary>
        /// Font style
        /// </summary>
        private EmfPlusFontStyleFlags fontStyleFlags;
        /// <summary>
        /// Font name
        /// </summary>
        private string familyName;
        /// <summary>
        /// Gets or sets the name of the family.
        /// </summary>
        /// <value>The name of the family.</value>
        public string FamilyName
        {
            // The name is stored as given; null or empty names are not rejected here.
            get { return familyName; }
            set { familyName = value; }
        }
        /// <summary>
        /// Gets or sets the font style flags.
        /// </summary>
        /// <value>The font style flags.</value>
        public EmfPlusFontStyleFlags FontStyleFlags
        {
            get { return fontStyleFlags; }
            set { fontStyleFlags = value; }
        }
        /// <summary>
        /// Gets or sets the size unit.
        /// </summary>
        /// <value>The size unit.</value>
        public EmfPlusUnitType SizeUnit
        {
            get { return sizeUnit; }
            set { sizeUnit = value; }
        }
        /// <summary>
        /// Gets or sets the em size.
        /// </summary>
        /// <value>The em size.</value>
        public float EmSize
        {
            // EmSize only has meaning together with SizeUnit, so set both when changing either. No
            // range is enforced here, so zero or negative sizes are stored as given.
            get { return emSize; }
            set { emSize = value; }
        }
    }
}
