/*
 * Deserializes an ImageAttributes object with a surrogate that never writes the object's contents.
 * On write, the surrogate stores the live instance in a static thread-safe map under a fresh GUID
 * and writes only that token. On read, it takes the instance back out of the map by its token. A
 * round trip therefore returns the very same object, but only in the same process and only while
 * the entry is still in the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#nullable enable

internal sealed class ImageAttributesReader : BinarySerializerBase, ISerializer
{
    public ImageAttributesReader()
        : base()
    {
        RegisterSurrogate<SelneNo.ImageAttributes>(new ImageAttributesSurrogate());
    }

    public object Deserialize(BinaryReader reader)
    {
        return ReadObject(reader, typeof(SelneNo.ImageAttributes));
    }

    
    private sealed class ImageAttributesSurrogate : ISerializationSurrogate
    {
        public ImageAttributesSurrogate()
        {
        }

        private static readonly ThreadSafeDictionary2<string, SelneNo.ImageAttributes> pendingAttributes = new ThreadSafeDictionary2<string, SelneNo.ImageAttributes>();

        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            if (!(obj is SelneNo.ImageAttributes))
            {
                return;
            }

            var attributes = (SelneNo.ImageAttributes)obj;

            string lookupToken = Guid.NewGuid().ToString();
            if (pendingAttributes.TryAdd(lookupToken, attributes))
            {
                info.AddValue("token", lookupToken);
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            string lookupToken = info.GetString("token");
            if (string.IsNullOrEmpty(lookupToken))
            {
                // An empty token gives null rather than a new object.
                return null!;
            }

            SelneNo.ImageAttributes attributes;
            if (pendingAttributes.TryGetValue(lookupToken, out attributes))
            {
                pendingAttributes.Remove(lookupToken);
            }
            else
            {
                // A token with no map entry, such as one written by another process, falls back to
                // a default ImageAttributes.
                attributes = new SelneNo.ImageAttributes();
            }

            return attributes;
        }
    }
}
