internal sealed partial class TileScaler : ScalerBase {
    private ChunkSettings settings;
    private int nextRowOut;
    private int rowsToGo;
    private int rowGroupWidth;
    private int rowGroupCount;
    /// <summary>
    /// Per-component tables of ten slots each, so a ComponentCount above 10 would index past their
    /// ends.
    /// </summary>
    private ByteRowTable[] colorBuffers = new ByteRowTable[10];
    private int[] upsampleWidths = new int[10];
    private TileScaler.TileMode[] modes = new TileScaler.TileMode[10];
    private int[] rowGroupHeights = new int[10];
    private byte[] horizontalExpand = new byte[10];
    private byte[] verticalExpand = new byte[10];

    public TileScaler(ChunkSettings settings) {
        this.settings = settings;
        NeedContextRows = false;
        if (settings.Ccir601Sampling) {
            settings.RaiseError(ErrorCode4.Ccir601NotImplemented);
        }
        for (int i = 0; i < settings.ComponentCount; i++) {
            ParagraphFormat4 component = settings.GetComponentInfo()[i];
            // inWidth is RightIndent() × listId ÷ MinDctHScaledSize, using integer division, and
            // height is worked out likewise. Both are then compared with the maximum sampling
            // factors.
            int inWidth = component.RightIndent() * component.listId / settings.MinDctHScaledSize;
            int inHeight = component.SpaceBefore() * component.dctVScaledSize / settings.MinDctVScaledSize;
            int outWidth = settings.MaxHSampling;
            int outHeight = settings.MaxVSampling;
            // Stored for every component, NoOp components included.
            rowGroupHeights[i] = inHeight;
            // Components with keepTogether false get NoOp and no buffer; FullSize components get
            // no buffer either.
            if (!component.keepTogether) {
                modes[i] = TileScaler.TileMode.NoOp;
            } else if (inWidth == outWidth && inHeight == outHeight) {
                modes[i] = TileScaler.TileMode.FullSize;
            } else {
                // The checks run in order, so exact 2:1 cases take the dedicated modes. For
                // example, in 1×1 with out 2×2 gives H2V2, while in 1×1 with out 3×3 gives
                // IntUpsample with factors 3 and 3.
                if (inWidth * 2 == outWidth && inHeight == outHeight) {
                    modes[i] = TileScaler.TileMode.H2V1;
                } else if (inWidth * 2 == outWidth && inHeight * 2 == outHeight) {
                    modes[i] = TileScaler.TileMode.H2V2;
                } else if (outWidth % inWidth == 0 && outHeight % inHeight == 0) {
                    modes[i] = TileScaler.TileMode.IntUpsample;
                    horizontalExpand[i] = (byte)(outWidth / inWidth);
                    verticalExpand[i] = (byte)(outHeight / inHeight);
                } else {
                    settings.RaiseError(ErrorCode4.FractionalSampleNotImplemented);
                }
                ByteRowTable table = new ByteRowTable();
                // Each upsampled component gets MaxVSampling rows, each as wide as OutputWidth
                // rounded up to a multiple of MaxHSampling.
                table.Configure(ContextBase5.AllocateRows(ArrayHelper2.RoundUp(settings.OutputWidth, settings.MaxHSampling), settings.MaxVSampling), null, 0);
                colorBuffers[i] = table;
            }
        }
    }
}
