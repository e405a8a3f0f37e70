/*
 * Builds a byte source for a texture by trying ThumbnailImage and then PolygonBlobEncoder. It
 * returns the first one that reports itself valid, or null when neither does.
 */
using System;

internal sealed class HandlerFactory3 : FactoryBase
{
    private Type[] handlerTypes = new Type[] { typeof(ThumbnailImage), typeof(PolygonBlobEncoder) };

    public HandlerFactory3()
    {
    }

    public IByteSource CreateHandler(BitmapTexture texture)
    {
        object[] arguments = new object[] { texture };
        foreach (Type type in this.handlerTypes)
        {
            // Each type is constructed with the texture as its only argument.
            IByteSource source = Activator.CreateInstance(type, arguments) as IByteSource;
            if (source != null && source.IsValid())
            {
                return source;
            }
        }

        return null;
    }
}
