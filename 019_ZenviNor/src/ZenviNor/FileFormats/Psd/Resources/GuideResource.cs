/*
 * Holds one guide's location and direction; GridAndGuidesResouce saves each guide as a big-endian
 * location times 32 plus one direction byte.
 */
namespace ZenviNor.FileFormats.Psd.Resources
{
    [StringValue]
    internal sealed class GuideResource
    {
        public const int GuideResourceSize = 5;

        private int location;
        private GuideDirection direction;

        public int Location
        {
            get => location;
            set => location = value;
        }

        public GuideDirection Direction
        {
            get => direction;
            set => direction = value;
        }
    }
}
