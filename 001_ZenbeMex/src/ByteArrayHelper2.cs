/*
 * Loads the bytes of an external resource named by a path. The document's resource-loading
 * callback can supply the data, ask for the default read, or choose Skip, which substitutes the
 * bytes from ImageCodecHelper.LoadProfileBytes. OpenResourceStream wraps the result in a
 * MemoryStream. The default read resolves paths without a URI scheme against the document and
 * swallows any failure, returning null.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class ByteArrayHelper2
{
	public ByteArrayHelper2()
	{
	}

	/// <summary>
	/// With no document, or no callback, the default read is used directly. A callback result
	/// outside the three handled actions leaves the result null.
	/// </summary>
	internal static byte[] LoadResourceBytes(string path, DocumentBase document)
	{
		byte[] data = null;
		if (document != null)
		{
			IResourceLoadingCallback resourceLoadingCallback = document.ResourceLoadingCallback;
			if (resourceLoadingCallback != null)
			{
				ResourceLoadingArgs resourceLoadingArgs = new ResourceLoadingArgs(string.Empty, path, ResourceType.Image);
				switch (resourceLoadingCallback.ResourceLoading(resourceLoadingArgs))
				{
				case ResourceLoadingAction.UserProvided:
					data = resourceLoadingArgs.GetData();
					break;
				case ResourceLoadingAction.Default:
					data = ByteArrayHelper2.ReadResourceBytes(path, document);
					break;
				case ResourceLoadingAction.Skip:
					data = ImageCodecHelper.LoadProfileBytes();
					break;
				}
			}
			else
			{
				data = ByteArrayHelper2.ReadResourceBytes(path, document);
			}
		}
		else
		{
			data = ByteArrayHelper2.ReadResourceBytes(path, document);
		}
		return data;
	}

	internal static Stream OpenResourceStream(string path, DocumentBase document)
	{
		// If LoadResourceBytes yields null, the MemoryStream constructor throws
		// ArgumentNullException.
		return new MemoryStream(ByteArrayHelper2.LoadResourceBytes(path, document));
	}

	private static byte[] ReadResourceBytes(string path, DocumentBase document)
	{
		byte[] result = null;
		// Any exception from opening or reading is discarded, so callers see null instead of an
		// error.
		try
		{
			// A DocumentBase that is not a Document arrives here as null, so the path is opened
			// without resolution.
			using (Stream stream = ByteArrayHelper2.OpenResourceFromDocument(path, document as Document))
			{
				result = StreamUtil.ReadAllBytes(stream);
			}
		}
		catch
		{
		}
		return result;
	}

	public static Stream OpenResourceFromDocument(string path, Document document)
	{
		if (document != null && !UriPathHelper.HasUriScheme(path))
		{
			path = document.ResolveResourcePath(UriPathHelper.UnescapeHex(path));
		}
		return CultureLookup.OpenStream(path);
	}

	public static int ShiftToHigh(int index)
	{
		// The addition binds before the shift: index 0 gives 65536 and index 2 gives 196608. The
		// shift wraps without an overflow check, so index 32767 yields int.MinValue.
		return System.Convert.ToInt32(index + 1 << 16);
	}
}
