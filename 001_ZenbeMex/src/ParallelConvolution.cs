/*
 * Computes a 2-D convolution of a float tensor with a set of kernels plus a per-kernel bias,
 * spreading output columns across threads. The constructor checks its arguments and splits the
 * kernel indices into partitionCount contiguous ranges. Each CalculateSingle call rebuilds one
 * TileGrid2 per partition over a slice of the input channels, then runs ConvolveState.dium on
 * column ranges from Parallel.ForEach. ComputePixel pairs partition p's tile with the kernels in
 * partition p's range. tileGrids is instance state that each call replaces, so calls on one
 * instance share it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

internal sealed partial class ParallelConvolution : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
    private readonly int stride;
    private readonly int kernelSize;
    private readonly int padding;
    private readonly Tensor<float> bias;
    private readonly int kernelCount;
    private readonly int partitionCount;
    private int[] partitionStarts;
    private int[] partitionEnds;
    private TileGrid2<float>[] tileGrids;
    private KernelCache<float> kernels;

    internal ParallelConvolution(KernelCache<float> kernels, Tensor<float> bias, int stride, int kernelSize, int padding, int partitionCount)
    {
        // Stride and kernel size must be at least 1, while padding may be 0.
        if (stride <= 0 || kernelSize <= 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076931013));
        }
        if (padding < 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076930925));
        }
        this.stride = stride;
        this.kernelSize = kernelSize;
        this.padding = padding;
        this.kernels = kernels ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2076932417));
        this.bias = bias ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2076932428));
        this.kernelCount = this.kernels.GetKernelCount();
        // Not checked here; with 0 the loop in InitPartitions does nothing, but BuildTileGrids
        // then divides by it and throws DivideByZeroException.
        this.partitionCount = partitionCount;
        this.InitPartitions();
    }

    internal override Tensor<float> CalculateSingle(IDimensionSource source)
    {
        ParallelConvolution.ConvolveState state = new ParallelConvolution.ConvolveState();
        state.Owner = this;
        if (!(source is Tensor<float>))
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2076931444));
        }
        state.Input = (Tensor<float>)source;
        // Integer division: input 32, kernel 5, padding 2 gives (32 - 5 + 4) / 1 + 1 = 32 at
        // stride 1, and 31 / 2 + 1 = 16 at stride 2.
        var outputWidth = (state.Input.ecvh() - kernelSize + 2 * padding) / stride + 1;
        state.OutputHeight = (state.Input.ecvj() - kernelSize + 2 * padding) / stride + 1;
        // One output channel per kernel.
        state.Output = new Tensor<float>(outputWidth, state.OutputHeight, this.kernelCount);
        // Must run before the parallel loop, since ComputePixel reads tileGrids.
        this.BuildTileGrids(state.Input);
        // Partitioner.Create yields half-open index ranges over output columns, each handed to
        // dium; parallelism is capped by TensorOps.dgbf.
        System.Threading.Tasks.Parallel.ForEach(
            System.Collections.Concurrent.Partitioner.Create(0, outputWidth),
            new System.Threading.Tasks.ParallelOptions()
            {
                MaxDegreeOfParallelism = TensorOps.dgbf
            },
            state.dium
        );
        return state.Output;
    }

    private float[] ComputePixel(Tensor<float> input, int column, int row)
    {
        int partition, kernel, index;
        float sum;
        float[] result = new float[this.kernelCount];
        float[] tile;
        // One weight array per kernel for this position; each must be at least as long as the
        // partition's tile.
        float[][] values = this.kernels.GetValues(column, row, input.ecvh(), input.ecvj());
        for (partition = 0; partition < this.partitionCount; partition++)
        {
            tile = this.tileGrids[partition].GetTile(column, row);
            // End bounds are inclusive; with 10 kernels and 3 partitions, ranges are 0-2, 3-5, 6-9
            // and the last partition takes the remainder.
            for (kernel = this.partitionStarts[partition]; kernel <= this.partitionEnds[partition]; kernel++)
            {
                sum = 0;
                float[] weights = values[kernel];
                for (index = 0; index < tile.Length; index++)
                {
                    sum += tile[index] * weights[index];
                }
                // Bias is indexed by kernel, so it needs at least kernelCount entries.
                result[kernel] = sum + this.bias[kernel];
            }
        }
        return result;
    }

    private void BuildTileGrids(Tensor<float> input)
    {
        this.tileGrids = new TileGrid2<float>[this.partitionCount];
        // Integer division drops the remainder: 10 channels over 3 partitions gives channels 0-2,
        // 3-5 and 6-8, and channel 9 falls in no range.
        var channelsPerPartition = input.ecvi() / this.partitionCount;
        for (int partition = 0; partition < this.partitionCount; partition++)
        {
            int first = channelsPerPartition * partition;
            int last = channelsPerPartition * (partition + 1) - 1;
            this.tileGrids[partition] = new TileGrid2<float>(this.stride, this.kernelSize, this.padding);
            this.tileGrids[partition].PartitionTiles(input, new rrg(first, last));
        }
    }

    private void InitPartitions()
    {
        this.partitionStarts = new int[this.partitionCount];
        this.partitionEnds = new int[this.partitionCount];
        for (int partition = 0; partition < this.partitionCount; partition++)
        {
            // With fewer kernels than partitions the step is 0: 2 kernels over 3 partitions give
            // start 0 for all, ends -1, -1 and 1, so the first two ranges are empty and the last
            // covers both kernels.
            this.partitionStarts[partition] = this.kernelCount / this.partitionCount * partition;
            this.partitionEnds[partition] = partition == this.partitionCount - 1 ? this.kernelCount - 1 : this.kernelCount / this.partitionCount * (partition + 1) - 1;
        }
    }

    private sealed partial class ConvolveState
    {
        /// <summary>
        /// Per-call state handed to the parallel body dium; Output is filled by the workers and
        /// returned once all of them finish.
        /// </summary>
        public ParallelConvolution Owner;
        public Tensor<float> Input;
        public Tensor<float> Output;
        public int OutputHeight;
    }
}
