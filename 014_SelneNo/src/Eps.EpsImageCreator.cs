/*
 * Builds a new EpsImage carrying the subtype from the options, ignoring the stream, width and
 * height.
 */
using SelneNo;
using SelneNo.FileFormats.Eps;
using SelneNo.FileFormats.Eps.Consts;

[Tag]
internal sealed class EpsImageCreator : IImageCreator
{
    public Image Create(
        StreamContainer streamContainer,
        ImageOptionsBase options,
        int width,
        int height)
    {
        // Options must be EpsOptions; any other value, including null, makes the as-cast yield
        // null before SubType is read.
        EpsType subtype = (options as EpsOptions).SubType;
        var epsImage = new EpsImage();
        epsImage.SetSubtype(subtype);
        return epsImage;
    }
}
