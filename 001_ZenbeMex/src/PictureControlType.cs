/*
 * Marks a structured-document node as a picture control by reporting SdtType.Picture.
 */
using System.Runtime.CompilerServices;
using ZenbeMex.Markup;

internal sealed class PictureControlType : SdtNodeBase
{
    public PictureControlType()
    {
    }

    [SpecialName]
    internal override SdtType GetSdtType()
    {
        return SdtType.Picture;
    }
}
