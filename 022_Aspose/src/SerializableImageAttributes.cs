/*
 * Lets ImageAttributes pass through serialization by reference, without serializing their
 * contents. GetObjectData parks the instance in a static cache under a new GUID string and writes
 * only that key. SetObjectData looks the key up, returns and removes the cached instance, or
 * creates a default ImageAttributes when the key is absent, as in another process.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

internal sealed class SerializableImageAttributes : ImageAttributesBase, ISerializer
{
	sealed class ImageAttributesSurrogate : ISerializationSurrogate
	{
		private static readonly ObjectCache<string, ImageAttributes> syncRoot = new ObjectCache<string, ImageAttributes>();
		public void GetObjectData(object objectInstance, SerializationInfo info, StreamingContext context)
		{
			ImageAttributes imageAttributes = objectInstance as ImageAttributes;
			// Null or non-ImageAttributes input adds no value to info at all.
			if (imageAttributes == null)
			{
				return;
			}
			Guid guid = Guid.NewGuid();
			string text = guid.ToString();
			// The key is written only when AddStrong reports success.
			if (syncRoot.AddStrong(text, imageAttributes))
			{
				info.AddValue(StringTable.GetString(1625599097), text);
			}
		}

		public object SetObjectData(object objectInstance, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			string @string = info.GetString(StringTable.GetString(1625599097));
			if (string.IsNullOrEmpty(@string))
			{
				return null;
			}
			ImageAttributes imageAttributes;
			if (syncRoot.TryGetValue(@string, out imageAttributes))
			{
				// Removing the entry on retrieval means a second deserialization of the same key
				// gets a new, default ImageAttributes.
				syncRoot.Remove(@string);
			}
			else
			{
				imageAttributes = new ImageAttributes();
			}
			return imageAttributes;
		}
	}

	public SerializableImageAttributes()
	{
		this.AddSurrogate<ImageAttributes>(new ImageAttributesSurrogate());
	}
}
