/*
 * Transfers color settings from one IColorFormat to another through a ColorFormatPair that holds
 * both formats. ApplyColors runs the pair's nine steps in a fixed order, each wrapped in its own
 * SafeAction and passed separately to BoolArrays.RunSafely.
 */
using Aspose.Slides;

internal static partial class ColorFormatHelper
{
    internal static void ApplyColors(Aspose.Slides.IColorFormat source, Aspose.Slides.IColorFormat target)
    {
        var pair = new ColorFormatPair();
        pair.Source = source;
        pair.Target = target;
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step1));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step2));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step3));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step4));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step5));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step6));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step7));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step8));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.Step9));
    }

    private sealed partial class ColorFormatPair
    {
        /// <summary>
        /// Both fields are set before any step runs, and every step reads them from this same pair.
        /// </summary>
        public Aspose.Slides.IColorFormat Source;
        public Aspose.Slides.IColorFormat Target;
    }
}
