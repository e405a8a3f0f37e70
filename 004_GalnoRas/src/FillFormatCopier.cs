/*
 * Copies fill settings from one Aspose.Slides fill format to another by running nineteen copy
 * steps in a fixed order. The source and target are held together in one pair object, and each
 * step is handed to BoolArrays.RunSafely as its own delegate.
 */
using Aspose.Slides;

internal static partial class FillFormatCopier
{
    internal static void CopyFillFormat(IFillFormat source, IFillFormat target)
    {
        // The pair is filled before the first step, so every step, being an instance method of it,
        // sees the same source and target.
        FillFormatPair pair = new FillFormatPair();
        pair.Source = source;
        pair.Target = target;

        // Each step goes through its own RunSafely call rather than one call for all of them, in
        // order from 1 through 19.
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep1));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep2));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep3));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep4));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep5));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep6));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep7));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep8));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep9));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep10));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep11));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep12));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep13));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep14));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep15));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep16));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep17));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep18));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyStep19));
    }

    private sealed partial class FillFormatPair
    {
        public IFillFormat Source;
        public IFillFormat Target;
    }
}
