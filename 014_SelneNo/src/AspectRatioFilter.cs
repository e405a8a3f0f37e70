/*
 * Tests whether the window's width-to-height ratio equals, exactly, a ratio taken from the parent
 * option list.
 */
using System.Drawing;

internal sealed class AspectRatioFilter : NamedCodecBase
{
    private float _ratioWidth;
    private float _ratioHeight;

    public AspectRatioFilter(string rootKey, ValueBase parentKey)
        : base(rootKey, parentKey)
    {
        // If parentKey is not an OptionList, both parts stay 0; 0/0 is NaN, so no window ever
        // matches.
        OptionList options = (parentKey as OptionList);
        if (options != null)
        {
            _ratioWidth = ((LineStyleBase)options[0]).GetFloatValue(1);
            _ratioHeight = ((LineStyleBase)options[2]).GetFloatValue(1);
        }
    }

    public override bool MatchesAspectRatio(DisplaySettings settings)
    {
        Size imgSize;
        float evalRatio = _ratioWidth / _ratioHeight;
        imgSize = settings.GetWindowSize();

        return evalRatio == ((float)imgSize.Width / imgSize.Height);
    }
}
