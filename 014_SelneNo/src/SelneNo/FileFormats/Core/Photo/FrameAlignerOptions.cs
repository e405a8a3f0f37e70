/*
 * Settings read by FrameAligner.Process: the reference image index (0), the fraction of the score
 * map's threshold a peak must reach (0.3), the offset limit passed on (20), and whether shifted
 * copies replace the originals (true).
 */
namespace SelneNo.FileFormats.Core.Photo
{
    public class FrameAlignerOptions
    {
        private int standardImageIndex;
        private float threshold = 0.3f;
        private int maxOffset = 20;
        private bool modifyImages = true;

        public int StandardImageIndex { get { return standardImageIndex; } set { standardImageIndex = value; } }
        public float Threshold { get { return threshold; } set { threshold = value; } }
        public int MaxOffset { get { return maxOffset; } set { maxOffset = value; } }
        public bool ModifyImages { get { return modifyImages; } set { modifyImages = value; } }
    }
}
