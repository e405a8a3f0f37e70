/*
 * Holds the highlight, mid-tone and shadow integers of a levels image effect. The values are
 * stored as given, with no range checks.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusLevelsEffect : EmfPlusImageEffectsObjectType
    {
        int highlight;
        int midTone;
        int shadow;

        public EmfPlusLevelsEffect()
        {
        }

        public int Highlight
        {
            get { return this.highlight; }
            set { this.highlight = value; }
        }

        public int MidTone
        {
            get { return this.midTone; }
            set { this.midTone = value; }
        }

        public int Shadow
        {
            get { return this.shadow; }
            set { this.shadow = value; }
        }
    }
}
