using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Selects the filtering of each component by its sampling factors.
/// </summary>
internal sealed class LiftingSchemeSelector
{
    #region Fields

    private readonly Dictionary<int, IShortBufferWriter> strategies;

    #endregion
    #region Constructor and destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LiftingSchemeSelector"/> class.
    /// </summary>
    /// <param name="decoder">The decoder state.</param>
    /// <exception cref="JpegException"></exception>
    public LiftingSchemeSelector(DecoderState3 decoder)
    {
        this.strategies = new Dictionary<int, IShortBufferWriter>();
        
        // Only the components of the current scan get a strategy, so a lookup for any other bit
        // depth throws KeyNotFoundException.
        var currentScan = decoder.GetItems()[decoder.CurrentIndex];

        for (int componentIndex = 0; componentIndex < currentScan.buke.Length; componentIndex++)
        {
            int componentId = currentScan.buke[componentIndex];
            // Components are looked up by the id stored in the scan, not by their position in it.
            var header = decoder.GetHeader().biiq()[componentId];

            // The component's sampling pair is compared with the header's values. Equal in both
            // directions means no filtering is needed.
            if (header.GetPairHigh() == decoder.GetHeader().biiu() && header.GetPairLow() == decoder.GetHeader().biiz())
            {
                // Strategies are keyed by bit depth, so two components with the same depth
                // overwrite each other and the last one wins.
                this.strategies[header.GetBitDepth()] = new IdentityLifting();
            }
            else if (header.GetPairHigh() * 2 == decoder.GetHeader().biiu() && header.GetPairLow() == decoder.GetHeader().biiz())
            {
                // Half in the first dimension only means pairs of samples are averaged within one
                // row.
                this.strategies[header.GetBitDepth()] = new HorizontalLifting(decoder);
            }
            else if (header.GetPairHigh() == decoder.GetHeader().biiu() && header.GetPairLow() * 2 == decoder.GetHeader().biiz())
            {
                // Half in the second dimension only means pairs of samples are averaged across two
                // rows.
                this.strategies[header.GetBitDepth()] = new VerticalLifting(decoder);
            }
            else if (header.GetPairHigh() * 2 == decoder.GetHeader().biiu() && header.GetPairLow() * 2 == decoder.GetHeader().biiz())
            {
                // Half in both dimensions means a 2×2 group of samples is averaged.
                this.strategies[header.GetBitDepth()] = new QuadLifting(decoder);
            }
            else
            {
                // Any other ratio, such as one-third or a larger factor, is rejected.
                throw new JpegException("JpegCodec is not supported", new NotSupportedException("JpegCodec is not supported"));
            }
        }

    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the strategy of the component.
    /// </summary>
    public IShortBufferWriter GetStrategy(int key)
    {
        return this.strategies[key];
    }

    #endregion
    #region Class memeber

    internal sealed class VerticalLifting : IShortBufferWriter
    {
        private readonly DecoderState3 decoderState;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalLifting" /> class.
        /// </summary>
        /// <param name="state">The decoder state.</param>
        public VerticalLifting(DecoderState3 state)
        {
            this.decoderState = state;
        }

        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void FillRange(IList<short> block, int x, int y)
        {
            // The counter is used as the row stride. The caller must keep x+1 and y+1 inside the
            // buffer.
            int stride = this.decoderState.GetCounter();

            int topLeft = y * stride + x;
            int topRight = topLeft + 1;
            int bottomLeft = topLeft + stride;
            int bottomRight = bottomLeft + 1;
            
            // Averages each sample with the one a row below, truncating. For example, 10 and 13
            // give 11. Only the top row is overwritten.
            block[topLeft] = (short)((block[topLeft] + block[bottomLeft]) >> 1);
            block[topRight] = (short)((block[topRight] + block[bottomRight]) >> 1);
        }
    }

    /// <summary>
    /// Used when the component is not subsampled. It leaves the block untouched.
    /// </summary>
    internal sealed class IdentityLifting : IShortBufferWriter
    {
        #region Public Method
        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void FillRange(IList<short> block, int x, int y)
        {
            // do nothing.
        }
        #endregion

    }

    internal sealed class QuadLifting : IShortBufferWriter
    {
        #region Fields

        private readonly DecoderState3 decoderState;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuadLifting" /> class.
        /// </summary>
        /// <param name="state">The decoder state.</param>
        public QuadLifting(DecoderState3 state)
        {
            this.decoderState = state;
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void FillRange(IList<short> block, int x, int y)
        {
            int stride = this.decoderState.GetCounter();

            int topLeft = y * stride + x;
            int topRight = topLeft + 1;
            int bottomLeft = topLeft + stride;
            int bottomRight = bottomLeft + 1;
            // Averages four samples with a right shift of 2, rounding down. For example, 1, 2, 3
            // and 5 give 11 >> 2, which is 2. Only the top-left sample is changed.
            block[topLeft] = (short)((block[topLeft] + block[topRight] + block[bottomLeft] + block[bottomRight]) >> 2);
        }
        #endregion

    }

    internal sealed class HorizontalLifting : IShortBufferWriter
    {
        #region Fields

        private readonly DecoderState3 decoderState;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HorizontalLifting" /> class.
        /// </summary>
        /// <param name="state">The decoder state.</param>
        public HorizontalLifting(DecoderState3 state)
        {
            this.decoderState = state;
        }

        #endregion

        #region Public Method
        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public void FillRange(IList<short> block, int x, int y)
        {
            int stride = this.decoderState.GetCounter();

            int topLeft = y * stride + x;
            int topRight = topLeft + 1;
            int bottomLeft = topLeft + stride;
            int bottomRight = bottomLeft + 1;
            // Each row's left sample takes the average with its right neighbour. The right samples
            // keep their old values.
            block[topLeft] = (short)((block[topLeft] + block[topRight]) >> 1);
            block[bottomLeft] = (short)((block[bottomLeft] + block[bottomRight]) >> 1);
        }
        #endregion
    }
    #endregion
}
