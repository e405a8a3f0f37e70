/// <summary>
/// Applies a clip-region record to the drawing state. When the state holds a region, that region is
/// mapped through the product of two matrices from the state and then combined with the current
/// clip by the record's mode.
/// </summary>
internal sealed class ClipRegionOperation : ClipBase
{
    public ClipRegionOperation()
    {
    }

    protected override void Execute(FileHeader3 recordData, DrawingState context)
    {
        var record = (ClipRegionRecordData)recordData;
        if (context.jsq() != null)
        {
            var matrix = context.QU4iFd();
            // The product of the two matrices maps the stored region before it is combined, so
            // both must be current when this record runs.
            matrix.Multiply(context.jti());
            var curRegion = RenderingHelper.ToTransformedRegion(context.jsq(), matrix);
            var cmd = record.d();
            switch (cmd)
            {
                // AND stores a newly built intersection, while OR, XOR and DIFF change the
                // existing clip region in place.
                case RegionCombineMode.RGN_AND:
                    var clipRegion = RenderingHelper.IntersectRegion(context.jtc(), curRegion);
                    context.c(clipRegion);
                    break;
                case RegionCombineMode.RGN_OR:
                    context.jtc().Union(curRegion);
                    break;
                case RegionCombineMode.RGN_XOR:
                    context.jtc().Xor(curRegion);
                    break;
                case RegionCombineMode.RGN_DIFF:
                    context.jtc().Exclude(curRegion);
                    break;
                // COPY replaces the clip with the mapped region; any mode not listed leaves the
                // clip unchanged.
                case RegionCombineMode.RGN_COPY:
                    context.c(curRegion);
                    break;
            }
        }
    }
}
