        /// <summary>
        /// Holds one set of mutable codec values as scalars and arrays, each behind a plain get and
        /// set pair. The constructor sizes each array through the setters: codes has 3 ints,
        /// lengths and weights have 2, coefficients has 5 doubles, tables has 3 rows of 4 ints, and
        /// histogram, buckets and thresholds have 4 each. The scalars start at zero. Setters store
        /// the given reference without copying it or checking its length. A later SetTables array
        /// is not filled with rows the way the constructor fills its own. Getters return the live
        /// arrays, so writing to their elements changes this state for every holder of the
        /// reference.
        /// </summary>
        internal sealed class CodecState3
        {
            private int tableId;
            private int[] codes;
            private int offset;
            private int length;
            private int[] lengths;
            private int mode;
            private int limit;
            private int depth;
            private int bias;
            private int shift;
            private int flags;
            private int[] weights;
            private int scale;
            private double[] coefficients;
            private int[][] tables;
            private int[] histogram;
            private int[] buckets;
            private int[] thresholds;
            private int total;

            public CodecState3()
            {
                this.SetCodes(new int[3]);
                this.SetLengths(new int[2]);
                this.SetWeights(new int[2]);
                this.SetCoefficients(new double[5]);
                this.SetTables(new int[3][]);
                for (int index = 0; index < 3; ++index)
                    this.GetTables()[index] = new int[4];
                this.SetHistogram(new int[4]);
                this.SetBuckets(new int[4]);
                this.SetThresholds(new int[4]);
            }

            public int GetTableId()
            {
                return this.tableId;
            }

            public void SetTableId(int value)
            {
                this.tableId = value;
            }

            public int[] GetCodes()
            {
                return this.codes;
            }

            public void SetCodes(int[] value)
            {
                this.codes = value;
            }

            public int GetOffset()
            {
                return this.offset;
            }

            public void SetOffset(int value)
            {
                this.offset = value;
            }

            public int GetLength()
            {
                return this.length;
            }

            public void SetLength(int value)
            {
                this.length = value;
            }

            public int[] GetLengths()
            {
                return this.lengths;
            }

            public void SetLengths(int[] value)
            {
                this.lengths = value;
            }

            public int GetMode()
            {
                return this.mode;
            }

            public void SetMode(int value)
            {
                this.mode = value;
            }

            public int GetLimit()
            {
                return this.limit;
            }

            public void SetLimit(int value)
            {
                this.limit = value;
            }

            public int GetDepth()
            {
                return this.depth;
            }

            public void SetDepth(int value)
            {
                this.depth = value;
            }

            public int GetBias()
            {
                return this.bias;
            }

            public void SetBias(int value)
            {
                this.bias = value;
            }

            public int GetShift()
            {
                return this.shift;
            }

            public void SetShift(int value)
            {
                this.shift = value;
            }

            public int GetFlags()
            {
                return this.flags;
            }

            public void SetFlags(int value)
            {
                this.flags = value;
            }

            public int[] GetWeights()
            {
                return this.weights;
            }

            public void SetWeights(int[] value)
            {
                this.weights = value;
            }

            public int GetScale()
            {
                return this.scale;
            }

            public void SetScale(int value)
            {
                this.scale = value;
            }

            public double[] GetCoefficients()
            {
                return this.coefficients;
            }

            public void SetCoefficients(double[] value)
            {
                this.coefficients = value;
            }

            public int[][] GetTables()
            {
                return this.tables;
            }

            public void SetTables(int[][] value)
            {
                this.tables = value;
            }

            public int[] GetHistogram()
            {
                return this.histogram;
            }

            public void SetHistogram(int[] value)
            {
                this.histogram = value;
            }

            public int[] GetBuckets()
            {
                return this.buckets;
            }

            public void SetBuckets(int[] value)
            {
                this.buckets = value;
            }

            public int[] GetThresholds()
            {
                return this.thresholds;
            }

            public void SetThresholds(int[] value)
            {
                this.thresholds = value;
            }

            public int GetTotal()
            {
                return this.total;
            }

            public void SetTotal(int value)
            {
                this.total = value;
            }
        }
