/*
 * Merges a source presentation into a target by storing both in a PresentationPair and running its
 * first, second, third and fourth steps in that order, each passed separately to
 * BoolArrays.RunSafely as a SafeAction.
 */
using Aspose.Slides;



internal static partial class PresentationMerger
{
    internal static void MergePresentations(IPresentation source, IPresentation target)
    {
        PresentationPair pair = new PresentationPair();
        pair.Source = source;
        pair.Target = target;
        BoolArrays.SafeAction firstStep = new BoolArrays.SafeAction(pair.RunFirstStep);
        BoolArrays.RunSafely(firstStep);
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.RunSecondStep));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.RunThirdStep));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.RunFourthStep));
    }

    private sealed partial class PresentationPair
    {
        public IPresentation Source;
        public IPresentation Target;
    }
}
