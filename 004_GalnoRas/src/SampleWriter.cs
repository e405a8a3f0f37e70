/*
 * Passes a value, an optional key stream and data to a shared instance for comparison. The key is
 * generated once and shared by all instances, and strings are encoded as UTF-8.
 */
using System;
using System.Text;
using System.Buffers;
using System.IO;

#pragma warning disable
internal sealed class SampleWriter : SerializerBase<SampleWriter>
{
	internal override void CompareWith<T>(T value, bool includeKey, byte[] data)
	{
		object keyStream = null;
		if (includeKey)
		{
			// The lock is taken only while the key is still null. The inner check stops two
			// threads from both generating it.
			if (cachedKey == null)
			{
				lock (keyLock)
				{
					if (cachedKey == null)
					{
						cachedKey = new KeyGenerator().Generate();
					}
				}
			}

			// Each call gets its own MemoryStream over the same cached key bytes.
			keyStream = new MemoryStream(cachedKey);
		}

		_cachedInstance.Equals(new object[] { value, keyStream, data });
	}

	private static byte[] cachedKey;
	private static readonly object keyLock = new object();

	internal override byte[] EncodeString(string text) => Encoding.UTF8.GetBytes(text);
}
#pragma warning restore
