/*
 * Stores quantization tables under integer keys, each paired with a per-coefficient rate array and
 * a distortion array, and derives average rate, total distortion and decibel signal-to-noise
 * figures from them. AddEntry writes one key into all three dictionaries together, so they stay
 * the same size. Every getter checks the index against a dictionary's Count and then looks it up
 * as a key. For that reason, entries must be added with keys 0, 1, 2 and so on without gaps.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using SelneNo.CoreExceptions;

namespace SelneNo.FileFormats.Jpeg.RdOptimizer
{
    [Serializable]
    internal sealed partial class OptimizedQTables : ICloneable
    {
        private readonly Dictionary<int, int[]> qtable;
        private readonly Dictionary<int, int[]> ratesQ;
        private readonly Dictionary<int, double[]> distortionsQ;

        public OptimizedQTables(int reserved)
        {
            this.qtable = new Dictionary<int, int[]>();
            this.ratesQ = new Dictionary<int, int[]>();
            this.distortionsQ = new Dictionary<int, double[]>();
        }

        /// <summary>
        /// Takes the given dictionaries as they are, without copying them; the Copy helper below
        /// produces deep copies that can be passed in here.
        /// </summary>
        private OptimizedQTables(Dictionary<int, int[]> qtable, Dictionary<int, int[]> ratesQ, Dictionary<int, double[]> distortionsQ)
        {
            this.qtable = qtable;
            this.ratesQ = ratesQ;
            this.distortionsQ = distortionsQ;
        }

        public int GetQTableCount()
        {
            return this.qtable.Count;
        }

        /// <summary>
        /// The result is 20·log10(maxErr) − 10·log10(sum of mse). For example, maxErr 255 and an
        /// error sum of 65.025 give 48.13 − 18.13 ≈ 30.0 dB.
        /// </summary>
        public static double ComputeSnrDecibels(double[] mse, int maxErr)
        {
            if (maxErr <= 0)
            {
                throw new DataMissmatchError("maxErr must be positive number");
            }

            var encError = mse.Sum();

            if (encError <= 0)
            {
                throw new DataMissmatchError("encError must be positive");
            }

            return 20 * Math.Log10(maxErr) - 10 * Math.Log10(encError);
        }

        /// <summary>
        /// Sums every rate value of the entry and divides by the pixel count. For example, a total
        /// of 8192 over 65536 pixels gives 0.125.
        /// </summary>
        public double GetAverageRate(int index, int numInputPixels)
        {
            if (numInputPixels <= 0)
            {
                throw new DataMissmatchError("numInputPixels must be positive number");
            }

            if (index < 0 || index >= this.ratesQ.Count)
            {
                throw new DataMissmatchError("index out of bounds");
            }

            return (double)this.ratesQ[index].Sum() / numInputPixels;
        }

        public double GetDistortion(int index)
        {
            if (index < 0 || index >= this.distortionsQ.Count)
            {
                throw new DataMissmatchError("index out of bounds");
            }

            return this.distortionsQ[index].Sum();
        }

        public int[] GetQTable(int index)
        {
            if (index < 0 || index >= this.qtable.Count)
            {
                throw new DataMissmatchError("index out of bounds");
            }

            return this.qtable[index];
        }

        /// <summary>
        /// The byte cast is unchecked, so only table values from 0 to 255 come through unchanged.
        /// </summary>
        public byte[] GetQTableBytes(byte index)
        {
            if (index < 0 || index >= this.qtable.Count)
            {
                throw new DataMissmatchError("index out of bounds");
            }

            byte[] ret = new byte[this.qtable[index].Length];

            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = (byte)this.qtable[index][i];
            }

            return ret;
        }

        /// <summary>
        /// Uses the same formula as ComputeSnrDecibels, with the stored distortions of the entry as
        /// the error sum.
        /// </summary>
        public double GetDistortionSnrDecibels(int index, int maxErr)
        {
            if (maxErr <= 0)
            {
                throw new DataMissmatchError("maxErr must be positive number");
            }

            if (index < 0 || index >= this.distortionsQ.Count)
            {
                throw new DataMissmatchError("index out of bounds");
            }

            var encError = this.distortionsQ[index].Sum();

            if (encError <= 0)
            {
                throw new DataMissmatchError("encError must be positive");
            }

            return 20 * Math.Log10(maxErr) - 10 * Math.Log10(encError);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. The three dictionaries are filled in order, so
        /// a failure stops before the remaining ones are written.
        /// </summary>
        internal void AddEntry(int index, int[] qtable, int[] ratesQ, double[] distortionsQ)
        {
            this.qtable.Add(index, qtable);
            this.ratesQ.Add(index, ratesQ);
            this.distortionsQ.Add(index, distortionsQ);
        }

        /// <summary>
        /// Copies each array element by element into a new array, so the copy shares no arrays with
        /// the original. Null arrays stay null.
        /// </summary>
        private Dictionary<TKey, TValue[]> Copy<TKey, TValue>(Dictionary<TKey, TValue[]> originalTable)
            where TKey : struct where TValue : struct
        {
            var dupTable = new Dictionary<TKey, TValue[]>();

            foreach (var kvp in originalTable)
            {
                TValue[] values = null;

                if (kvp.Value != null)
                {
                    values = new TValue[kvp.Value.Length];
                    Array.Copy(kvp.Value, 0, values, 0, values.Length);
                }

                dupTable.Add(kvp.Key, values);
            }

            return dupTable;
        }
    }
}
