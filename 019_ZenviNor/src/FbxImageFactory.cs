/*
 * Lists FBX as its only format, in a new list on every call. It recognizes FbxImage inputs and
 * wraps one, together with a page index, in an FbxImageHandler. Convert throws
 * InvalidCastException for any other image.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Fbx;

internal sealed class FbxImageFactory : ImageHandlerBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public List<FileFormat> GetSupportedFormats() {
        List<FileFormat> list = new List<FileFormat>();
        list.Add(FileFormat.FBX);
        return list;
    }

    public bool CanDecode(ZenviNor.Image image) {
        
        return image is FbxImage;
    }

    public IRangeSet Convert(ZenviNor.Image image, int index) {
        
        return new FbxImageHandler((FbxImage) image, index);
    }
}
