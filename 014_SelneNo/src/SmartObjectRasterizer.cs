/*
 * Repeats block writes of a partial ARGB32 loader once per source row when a request covers the
 * whole image. Before writing, it switches the source's whole-channel buffering on only for
 * requests that do not contain the full bounds.
 */
using System;
using System.Linq;
using SelneNo;

/// <summary>
/// Класс редактирует поток выходных данных по условию.
/// </summary>
internal sealed class SmartObjectRasterizer : PartialArgb32Loader4
{
    #region Private Fields

    private readonly PartialPixelLoader5 source;

    #endregion Private Fields

    #region Public Constructors

    public SmartObjectRasterizer(RasterImage image, Rectangle bounds, PartialPixelLoader5 source, ImageOptionsBase options)
        : base(image, bounds, source, options, true, 1)
    {
        this.source = source;
    }

    #endregion Public Constructors

    #region Protected Methods

    protected override void WriteBlock(Rectangle requestedRect, int[] buffer)
    {
        bool containsWholeRect = requestedRect.Contains(Bounds);
        this.source.setWholeChannelsBuffer(!containsWholeRect);
        // Example: with isPartial set, a full-bounds request and GetRowCount returning 3, the
        // block is written three times. The row is reset to 0 after the first two passes but not
        // after the last.
        int passingsCnt = (this.isPartial && containsWholeRect) ? this.source.GetRowCount() : 1;
        for (int passIndex = 0; passIndex < passingsCnt; passIndex++)
        {
            base.WriteBlock(requestedRect, buffer);
            if (passIndex < passingsCnt - 1)
            {
                this.SetCurrentRow(0);
            }
        }
    }

    #endregion Protected Methods
}
