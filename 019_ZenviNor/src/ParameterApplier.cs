/// <summary>
/// Throws if either argument is null, then stores the records as resource blocks only when the
/// canvas is a PsdImage2; other canvases are left unchanged.
/// </summary>
internal static class ParameterApplier {
    public static void ApplyToTargets(BinaryRecord[] records, RasterCanvas canvas) {
        if (records == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923696874));
        }
        if (canvas == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923696869));
        }
        PsdImage2 image = canvas as PsdImage2;
        if (image != null) {
            image.SetResourceBlocks(records);
        }
    }
}
