/*
 * Serializes System.Drawing ImageAttributes by reference rather than by content. On write, the
 * surrogate stores the object in a static dictionary shared by every instance, under a fresh GUID
 * string, and writes only that string. On read, it looks the string up, removes the entry and
 * returns the same object. A stored object can therefore be read back only once, and only within
 * the process that wrote it; an unknown id yields a new, empty ImageAttributes.
 */
using System.Runtime.Serialization;

internal sealed class ImageAttributesSerializer : ObjectSerializerBase, IBinarySerializer
{
    
    public ImageAttributesSerializer()
    {
        this.RegisterSurrogate<global::System.Drawing.Imaging.ImageAttributes>(new ImageAttributesSurrogate());
    }
    
    public object ReadObject(global::System.IO.BinaryReader reader)
    {
        return ReadObject(reader, typeof(global::System.Drawing.Imaging.ImageAttributes));
    }
    
    private sealed class ImageAttributesSurrogate : ISerializationSurrogate
    {

        public ImageAttributesSurrogate()
        {
        }


        /// <summary>
        /// Holds written objects until they are read back. Entries are removed on read, so any
        /// entry that is never read stays here.
        /// </summary>
        private static readonly LockedDictionary<string, global::System.Drawing.Imaging.ImageAttributes> Attributes = new LockedDictionary<string, global::System.Drawing.Imaging.ImageAttributes>();
        
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var attributes = obj as global::System.Drawing.Imaging.ImageAttributes;
            if (attributes == null)
            {
                // Objects of any other type add nothing to the serialization info.
                return;
            }
            var uniqueId = global::System.Guid.NewGuid();
            var strId = uniqueId.ToString();
            if (Attributes.TryAdd(strId, attributes))
            {
                info.AddValue(StringTable.DecodeString(2109623706), strId);
            }
        }
        
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            var str = info.GetString(StringTable.DecodeString(2109623706));
            if (string.IsNullOrEmpty(str))
            {
                // A missing or empty id gives null rather than a new ImageAttributes.
                return null;
            }
            global::System.Drawing.Imaging.ImageAttributes attributes;
            if (Attributes.TryGetValue(str, out attributes))
            {
                // Removing the entry means a second read of the same id falls through to a new,
                // empty ImageAttributes.
                Attributes.Remove(str);
            }
            else
            {
                attributes = new global::System.Drawing.Imaging.ImageAttributes();
            }
            return attributes;
        }
    }
}
