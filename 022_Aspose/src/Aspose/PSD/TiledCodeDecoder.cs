/*
 * Holds state for a block-coefficient decoder. This includes four-level coefficient arrays with
 * per-block bit flags, a second refined set of both, block caches keyed by long values, a
 * component list, row buffers and restart and marker counters. Two static code tables come from
 * CodeTableFactory.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System.Collections;
using System.Collections.Generic;

namespace Aspose.PSD
{
  internal sealed class TiledCodeDecoder : DecoderBase
  {
    private bool isProgressive;
    private short[][][][] coefficients;
    private BitArray[][] coefficientFlags;
    private short[][][][] refinedCoefficients;
    private BitArray[][] refinedFlags;
    private JpegEntropyBase entropyDecoder;
    private DecoderState decoderState;
    private long position;
    /// <summary>
    /// Separate caches keep plain and refined blocks apart even when they share the same key.
    /// </summary>
    private readonly Dictionary<long, short[]> blockCache = new Dictionary<long, short[]>();
    private readonly Dictionary<long, short[]> refinedBlockCache = new Dictionary<long, short[]>();
    private List<CodeBlockInfo> components = new List<CodeBlockInfo>();
    private byte[][] rowBuffers;
    private int restartInterval;
    private bool hasRestart;
    private int markerCount;
    private static CodeTable firstTable = CodeTableFactory.CreateFirstTable();

    public TiledCodeDecoder()
    {
    }

    /// <summary>
    /// Static initializers run in textual order, so this table is built after firstTable despite
    /// sitting below the constructor.
    /// </summary>
    private static CodeTable secondTable = CodeTableFactory.CreateSecondTable();
  }
}
