/// <summary>
/// Abstract resource and image element whose content is returned as a byte array by Bytes.
/// </summary>
internal abstract class BinaryBlockBase : ResourceBase2, ImageElement
{
    [System.Runtime.CompilerServices.SpecialName]
    public abstract byte[] Bytes();
}
