/*
 * Turns the runtime type name of the wrapped image data into an ImageFormat2 value by dropping its
 * last seven characters. It throws DocumentStateException if the name is too short or the rest is
 * not an enum member.
 */
using System;

internal sealed class KindResolver : NullPlaceholder
{
    internal KindResolver(IImageData data)
    {
        imageData = data;
    }

    internal ImageFormat2 GetKind()
    {
        string typeName = imageData.GetType().Name;
        if (typeName.Length < 7)
        {
            throw new DocumentStateException(string.Concat(typeName, ResourceCache.Lookup(596790209)));
        }

        string kindName = typeName.Substring(0, typeName.Length - 7);
        // Enum.IsDefined matches the member name exactly, including case.
        if (!Enum.IsDefined(typeof(ImageFormat2), kindName))
        {
            throw new DocumentStateException(string.Concat(typeName, ResourceCache.Lookup(596790209)));
        }

        return (ImageFormat2) Enum.Parse(typeof(ImageFormat2), kindName);
    }
}
