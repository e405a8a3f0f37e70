/*
 * Holds tuning values for a rate-distortion optimizer, each given a fixed default by the
 * constructor, and Create just returns such a default instance. Quality bounds and the bit rate
 * limit are public, while the iteration limit, tile size and enable flag are reached only through
 * internal get and set methods. None of the setters checks its value.
 */
namespace SelneNo.ImageOptions
{
    public class RdOptimizerSettings
    {
        /// <summary>
        /// Readonly, and MinQ has no setter, so this stays at the 1 assigned in the constructor.
        /// </summary>
        private readonly int minQ;

        private int bppScale;

        private double bppMax;

        private int maxQ;

        private int maxPixelValue;

        private int psnrMax;

        private int iterationLimit;

        private int tileSize;
        
        private bool rdoEnabled;

        public RdOptimizerSettings()
        {
            this.SetIterationLimit(3);
            // MaxPixelValue and PsnrMax have private setters, so these defaults of 255 and 60 are
            // fixed once construction ends.
            this.MaxPixelValue = 255;
            this.BppScale = 1000;
            this.MaxQ = 100;
            this.minQ = 1;
            // Optimization starts disabled, so callers must enable it explicitly.
            this.SetRdoEnabled(false);
            this.PsnrMax = 60;
            this.BppMax = 1d;
            this.SetTileSize(12);
        }
        
        public int BppScale
        {
            get
            {
                return this.bppScale;
            }

            set
            {
                this.bppScale = value;
            }
        }

        public double BppMax
        {
            get
            {
                return this.bppMax;
            }

            set
            {
                this.bppMax = value;
            }
        }

        public int MaxQ
        {
            get
            {
                return this.maxQ;
            }

            set
            {
                this.maxQ = value;
            }
        }

        public int MinQ
        {
            get
            {
                return this.minQ;
            }
        }

        public int MaxPixelValue
        {
            get
            {
                return this.maxPixelValue;
            }

            private set
            {
                this.maxPixelValue = value;
            }
        }

        public int PsnrMax
        {
            get
            {
                return this.psnrMax;
            }

            private set
            {
                this.psnrMax = value;
            }
        }

        /// <summary>
        /// The bit rate limit scaled to an integer, cut toward zero: defaults give 1000 * 1.0 =
        /// 1000, and BppMax 0.0015 gives 1.5, which becomes 1.
        /// </summary>
        public int DiscretizedBppMax
        {
            get
            {
                return (int)(this.BppScale * this.BppMax);
            }
        }

        internal int GetIterationLimit()
        {
            return this.iterationLimit;
        }

        internal void SetIterationLimit(int value)
        {
            this.iterationLimit = value;
        }

        internal int GetTileSize()
        {
            return this.tileSize;
        }

        internal void SetTileSize(int value)
        {
            this.tileSize = value;
        }

        internal bool IsRdoEnabled()
        {
            return this.rdoEnabled;
        }

        internal void SetRdoEnabled(bool value)
        {
            this.rdoEnabled = value;
        }

        public static RdOptimizerSettings Create()
        {
            return new RdOptimizerSettings();
        }
    }
}
