/*
 * Writing this bool-array value to an FbxAsciiWriter always throws FbxImageException, producing no
 * output.
 */
using ZenviNor.FileFormats.Fbx;

internal sealed class BoolArrayImageDecoder : ValueBase2<bool[]>
{
    public override void Write(FbxAsciiWriter writer, bool flag)
    {
        throw new FbxImageException(ResourceStrings2.GetString(-923361580));
    }
}
