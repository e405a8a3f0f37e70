/*
 * Locates a constructor on the Document type, then forwards a value, an optional stream over
 * embedded resource bytes and extra data to Instance2.Equals as one argument array.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Note;

internal sealed class KeyedDispatcher : InstanceLocator<KeyedDispatcher>
{
	private static byte[] resourceBytes;

	public KeyedDispatcher()
	{
		FindInstanceConstructor<Document>();
	}

	private static readonly object syncRoot = new object();

	/// <summary>
	/// Folds the eight-element array by pairing entries from both ends (0 with 7, 1 with 6, 2 with
	/// 5, 3 with 4), returning four sums.
	/// </summary>
	protected override long[] GetKeyParts()
	{
		List<long> list = new List<long>();
		long[] array = new long[8] { 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L };
		list.Add(array[0] + array[7]);
		list.Add(array[1] + array[6]);
		list.Add(array[2] + array[5]);
		list.Add(array[3] + array[4]);
		return list.ToArray();
	}

	internal override void CompareWithInstance<T>(T value, bool loadResource, byte[] data)
	{
		object resourceStream = null;
		if (loadResource)
		{
			// Double-checked locking loads the resource bytes once and shares them across calls
			// and threads.
			if (resourceBytes == null)
			{
				lock (syncRoot)
				{
					if (resourceBytes == null)
					{
						resourceBytes = new ResourceCrypto().LoadEmbeddedResource();
					}
				}
			}
			// Each call wraps the shared bytes in its own stream, so one reader's position never
			// moves another's.
			resourceStream = new MemoryStream(resourceBytes);
		}
		object[] args = new object[] { value, resourceStream, data };
		Instance2.Equals(args);
	}
}
