/*
 * Stores the settings for tracing as plain properties with no range checks, so zero, negative or
 * other out-of-range values are kept as given. The constructor fills in the defaults Minority, 2,
 * 1.0, true and 0.2.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenviNor.Vectorization.Common;

namespace ZenviNor.Vectorization
{
    [ComVisible(false)]
    public class TraceOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TurnPolicy fbyq;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int fbyr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double fbys;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool fbyt;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double fbyu;

        /// <summary>
        /// PixelMap.FindPath takes a TurnPolicy to settle the ambiguous turn. Right always takes
        /// the (-dirY, dirX) rotation, Black and White compare against the path's sign, and
        /// Majority and Minority use PixelMap.Majority at the current vertex.
        /// </summary>
        public TurnPolicy TurnPolicy
        {
            [DebuggerHidden]
            get
            {
                return this.fbyq;
            }
            [DebuggerHidden]
            set
            {
                this.fbyq = value;
            }
        }

        public int TurdSize
        {
            [DebuggerHidden]
            get
            {
                return this.fbyr;
            }
            [DebuggerHidden]
            set
            {
                this.fbyr = value;
            }
        }

        public double AlphaMax
        {
            [DebuggerHidden]
            get
            {
                return this.fbys;
            }
            [DebuggerHidden]
            set
            {
                this.fbys = value;
            }
        }

        public bool CurveOptimizing
        {
            [DebuggerHidden]
            get
            {
                return this.fbyt;
            }
            [DebuggerHidden]
            set
            {
                this.fbyt = value;
            }
        }

        public double OptTolerance
        {
            [DebuggerHidden]
            get
            {
                return this.fbyu;
            }
            [DebuggerHidden]
            set
            {
                this.fbyu = value;
            }
        }

        /// <summary>
        /// With the default Minority policy, FindPath takes the (-dirY, dirX) rotation exactly when
        /// Majority returns false, which includes a tie on all three rings.
        /// </summary>
        public TraceOptions()
        {
            this.TurnPolicy = TurnPolicy.Minority;
            this.TurdSize = 2;
            this.AlphaMax = 1.0;
            this.CurveOptimizing = true;
            this.OptTolerance = 0.2;
        }
    }
}
