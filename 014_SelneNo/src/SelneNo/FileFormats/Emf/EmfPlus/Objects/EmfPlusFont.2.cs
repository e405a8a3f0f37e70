/*
 * Holds the decoded settings of a font object: an em size with its unit, style flags and a family
 * name. Each property is a plain get/set on its field, with no validation or conversion. The class
 * inherits Version from EmfPlusGraphicsObjectType, so each font also carries a graphics version.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusFont : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Stored as given; no check rejects zero or negative sizes.
        /// </summary>
        float emSize;
        EmfPlusUnitType sizeUnit;
        EmfPlusFontStyleFlags fontStyleFlags;
        string familyName;

        public EmfPlusFont()
        {
        }

        public string FamilyName
        {
            get { return this.familyName; }
            set { this.familyName = value; }
        }

        public EmfPlusFontStyleFlags FontStyleFlags
        {
            get { return this.fontStyleFlags; }
            set { this.fontStyleFlags = value; }
        }

        public EmfPlusUnitType SizeUnit
        {
            get { return this.sizeUnit; }
            set { this.sizeUnit = value; }
        }

        public float EmSize
        {
            get { return this.emSize; }
            set { this.emSize = value; }
        }
    }
}
