/*
 * Holds a reduced set of sample positions and weights on top of the base tjx data. BuildTableau
 * keeps only the samples whose weight-per-position slopes strictly decrease and marks the dropped
 * ones by negating their positions. It then stores positions, weights, slopes and kept indices in
 * the public arrays. The constructor passes its first four arguments to the base and builds the
 * arrays from the rest. iterationCount, pivotCount and source are not assigned in this class and
 * are read only by ToString.
 */
using System;
namespace ZenbeMex
{
    internal sealed class SimplexTableau : tjx
    {
        public Layer source;
        public int constraintCount;
        public int basisCount;
        public int[] indices;
        public double[] values;
        public float[] ratios;
        public int[] ratioIndices;
        public bool[] restricted;
        public int iterationCount;
        public int pivotCount;

        public SimplexTableau() { }

        public SimplexTableau(int width,
            int height,
            int originalXSource,
            byte[] pixels,
            int[] xSource,
            double[] xWeight,
            bool[] allBlack1Bit,
            int numContributors,
            bool optimizeRightBound)
            : base(width,
                height,
                originalXSource,
                pixels)
        {
            this.BuildTableau(xSource, xWeight, allBlack1Bit, numContributors, optimizeRightBound);
        }

        public void BuildTableau(
            int[] xSources,
            double[] xWeights,
            bool[] allBlack1Bit,
            int samplingSize,
            bool optimizeRightBound)
        {
            int start;
            // Leading samples with a position of 0 or less are ignored by both passes.
            for (start = 0; start < samplingSize && xSources[start] <= 0; start++) { }

            int remaining = samplingSize - start;

            int index;
            int previous = 0;
            double weightDelta;
            int sourceDelta;
            float lastRatio = 0.0f;
            bool removed = true;
            // A pass drops any sample whose weight falls, or stays level while the position rises.
            // When a slope is not below the previous slope, the pass drops the earlier sample and
            // restarts. Example: positions 2, 4, 6 with weights 1, 3, 4 give slopes 0.5 then 1.0,
            // which drops position 2. The rerun gives slopes 0.75 then 0.5, so positions 4 and 6
            // are kept and remaining is 2.
            while (removed)
            {
                removed = false;
                previous = -1;

                for (index = start; index < samplingSize; ++index)
                {
                    if (xSources[index] >= 0)
                    {
                        if (previous >= 0)
                        {
                            sourceDelta = xSources[index] - xSources[previous];
                            weightDelta = xWeights[index] - xWeights[previous];
                        }
                        else
                        {
                            sourceDelta = xSources[index];
                            weightDelta = xWeights[index];
                        }

                        if ((weightDelta < 0) || ((weightDelta == 0) && (sourceDelta > 0)))
                        {
                            // A dropped sample is marked by negating its position in the caller's
                            // xSources array, which is changed in place.
                            xSources[index] = -xSources[index];
                            remaining--;
                        }
                        else
                        {
                            float ratio = (float)(weightDelta / sourceDelta);
                            if (previous >= 0)
                            {
                                if ((sourceDelta <= 0) || (ratio >= lastRatio))
                                {
                                    xSources[previous] = -xSources[previous];
                                    remaining--;

                                    removed = true;
                                    break;
                                }
                            }

                            lastRatio = ratio;
                            previous = index;
                        }
                    }
                }
            }

            // With optimizeRightBound, the last sample is restored and counted again even if a
            // pass dropped it.
            if (optimizeRightBound && (samplingSize > 0) && (xSources[samplingSize - 1] < 0))
            {
                xSources[samplingSize - 1] = -xSources[samplingSize - 1];
                remaining++;
            }

            this.constraintCount = samplingSize;
            this.basisCount = remaining;
            this.indices = new int[samplingSize];
            this.values = new double[samplingSize];
            this.ratios = new float[remaining];
            this.ratioIndices = new int[remaining];

            if (allBlack1Bit != null)
            {
                this.restricted = new bool[samplingSize];
                Array.Copy(
                    allBlack1Bit,
                    0,
                    this.restricted,
                    0,
                    samplingSize);
            }
            else
            {
                this.restricted = null;
            }

            // indices starts as the marked copy. Dropped entries from start onward are turned
            // positive again below and get a value of -1, while entries before start keep their
            // copy and a value of 0.
            Array.Copy(
                xSources,
                0,
                this.indices,
                0,
                samplingSize);

            index = start;
            previous = -1;
            int outIndex = 0;
            for (; index < samplingSize; index++)
            {
                if (xSources[index] > 0)
                {
                    this.values[index] = xWeights[index];
                    if (previous < 0)
                    {
                        // The first kept sample's slope is measured from the origin and later ones
                        // from the previous kept sample. In the example the ratios are 0.75 and
                        // 0.5, with ratioIndices 1 and 2.
                        this.ratios[outIndex] = (float)(xWeights[index] / xSources[index]);
                    }
                    else
                    {
                        this.ratios[outIndex] = (float)((xWeights[index] - xWeights[previous]) / (xSources[index] - xSources[previous]));
                    }

                    this.ratioIndices[outIndex] = index;

                    outIndex++;
                    previous = index;
                }
                else
                {
                    this.values[index] = -1.0;
                    this.indices[index] = -this.indices[index];
                }
            }
        }

        public override string ToString()
        {
            return base.ToString() +
                StringTable.cgza(1247538138) +
                this.basisCount.ToString() +
                StringTable.cgza(1247538127) +
                this.constraintCount.ToString() +
                StringTable.cgza(1247538108) +
                this.iterationCount.ToString() +
                StringTable.cgza(1247538084) +
                this.pivotCount.ToString() +
                StringTable.cgza(1247538052) +
                this.source.ddrm.ToString();
        }
    }
}
