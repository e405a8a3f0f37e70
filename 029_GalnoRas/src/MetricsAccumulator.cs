using System;

    /// <summary>
    /// Accumulates metered amounts and event counts and starts their evaluation
    /// </summary>
    internal sealed class MetricsAccumulator
    {
        /// <summary>
        /// Instance
        /// </summary>
        private static readonly MetricsAccumulator instance = new MetricsAccumulator();

        /// <summary>
        /// Amount that triggers an early evaluation
        /// </summary>
        private const decimal AmountThreshold = 100m;

        /// <summary>
        /// Amount
        /// </summary>
        private decimal[] amounts = new decimal[] { System.Decimal.Zero };

        /// <summary>
        /// EventCount
        /// </summary>
        private long[] counts = new long[] { 0L };

        /// <summary>
        /// EventCount lock
        /// </summary>
        private readonly object countLock = new object();

        /// <summary>
        /// Amount lock
        /// </summary>
        private readonly object amountLock = new object();

        /// <summary>
        /// Tick
        /// </summary>
        private long[] lastTicks = new long[] { 0L };

        /// <summary>
        /// Ticker lock
        /// </summary>
        private readonly object ticksLock = new object();

        /// <summary>
        /// First sample marker
        /// </summary>
        internal long[] sampleMarkerA = new long[] { 0L };

        /// <summary>
        /// State flag
        /// </summary>
        internal int[] stateFlag = new int[] { 0 };

        /// <summary>
        /// State lock
        /// </summary>
        internal readonly object stateLock = new object();

        /// <summary>
        /// Second sample marker
        /// </summary>
        internal long[] sampleMarkerB = new long[] { 0L };

        /// <summary>
        /// Sample lock
        /// </summary>
        internal readonly object sampleLock = new object();

        /// <summary>
        /// Private constructor
        /// </summary>
        private MetricsAccumulator()
        {
            this.sampleMarkerA[0] = -1L;
            this.stateFlag[0] = 0;
            this.sampleMarkerB[0] = -1L;
        }

        /// <summary>
        /// Gets the shared instance
        /// </summary>
        /// <returns>The instance</returns>
        public static MetricsAccumulator GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Gets current ticks value
        /// </summary>
        private long GetLastTicks()
        {
            long ticks = 0L;

            lock (this.ticksLock)
            {
                ticks = this.lastTicks[0];
            }

            return ticks;
        }

        /// <summary>
        /// Sets current ticks value
        /// </summary>
        private void SetLastTicks(long value)
        {
            lock (this.ticksLock)
            {
                this.lastTicks[0] = value;
            }
        }

        /// <summary>
        /// Appends unit count (KB)
        /// </summary>
        internal void AddDouble(double value)
        {
            this.AddDecimalAndMaybeFlush(System.Convert.ToDecimal(value), true);
        }

        /// <summary>
        /// Appends event count
        /// </summary>
        internal void AddLong(long value)
        {
            this.AddLongAndMaybeFlush(value, true);
        }

        /// <summary>
        /// Appends event count
        /// </summary>
        internal void AddLongAndMaybeFlush(long value, bool evaluate)
        {
            if (ServiceProxy.GetState() == 0)
            {
                return;
            }

            long total = 0L;

            lock (this.countLock)
            {
                this.counts[0] = this.counts[0] + value;
                total = this.counts[0];
            }

            if (evaluate)
            {
                bool due = false;
                long elapsed = System.DateTime.Now.Ticks - this.GetLastTicks();

                if (elapsed > 432000000000L || (elapsed > 50000000L && total > 30L))
                {
                    due = true;
                }

                if (due)
                {
                    var evaluation = new System.Threading.Thread(ServiceProxy.GetInstance().Update);
                    evaluation.Start();
                    this.SetLastTicks(System.DateTime.Now.Ticks);
                }
            }
        }

        /// <summary>
        /// Appends unit count (KB)
        /// </summary>
        internal void AddDecimalAndMaybeFlush(decimal value, bool evaluate)
        {
            if (ServiceProxy.GetState() == 0)
            {
                return;
            }

            decimal total = System.Decimal.Zero;

            lock (this.amountLock)
            {
                this.amounts[0] = this.amounts[0] + value;
                total = this.amounts[0];
            }

            if (evaluate)
            {
                bool due = false;
                long elapsed = System.DateTime.Now.Ticks - this.GetLastTicks();

                if (elapsed > 432000000000L || (elapsed > 50000000L && total > AmountThreshold))
                {
                    due = true;
                }

                if (due)
                {
                    var evaluation = new System.Threading.Thread(ServiceProxy.GetInstance().Update);
                    evaluation.Start();
                    this.SetLastTicks(System.DateTime.Now.Ticks);
                }
            }
        }

        /// <summary>
        /// Resets and returns current unit summary count sum
        /// </summary>
        internal decimal TakeDecimalTotal()
        {
            decimal total = System.Decimal.Zero;

            lock (this.amountLock)
            {
                total = this.amounts[0];
                this.amounts[0] = System.Decimal.Zero;
            }

            return total;
        }

        /// <summary>
        /// Reset and return current event count sum
        /// </summary>
        internal long TakeLongTotal()
        {
            long total = 0L;

            lock (this.countLock)
            {
                total = this.counts[0];
                this.counts[0] = 0L;
            }

            return total;
        }
    }
