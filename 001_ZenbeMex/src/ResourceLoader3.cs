using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;

/// <summary>
/// Loads external resources using the resource loading callback.
/// </summary>
internal sealed class ResourceLoader3
{
	internal ResourceLoader3()
	{
		mMaxDownloadSizeInBytes = 100_000;
	}

	internal ResourceLoader3(IResourceLoadingCallback resourceLoadingCallback, IWarningCallback warningCallback) : this()
	{
		mResourceLoadingCallback = resourceLoadingCallback;
		mWarningCallback = warningCallback;
	}

	internal byte[] GetImageBytes(String baseUri, String uri)
	{
		return GetImageBytesOrDefault(baseUri, uri, true);
	}

	internal byte[] GetImageBytesOrDefault(String baseUri, String uri, bool defaultCssIfFail)
	{
		jgd result = LoadResource(baseUri, uri, ResourceType.Image);

		if (result.cfpl() == ResourceLoadingAction.Skip)
			return null;

		if (kqx.clkn(result.cfpk()))
			return result.cfpk();

		// If we did not get the data using the location specified by the user then try once again
		// from the URL captured in the document.
		if (result.cfpl() == ResourceLoadingAction.Default)
		{
			byte[] tempByte = LoadWithoutOverride(baseUri, uri);
			if (kqx.clkn(tempByte))
				return tempByte;
		}
		return defaultCssIfFail ? ImageCodecHelper.LoadProfileBytes() : null;
	}

	internal byte[] GetFontBytes(String baseUri, String uri)
	{
		return LoadResource(baseUri, uri, ResourceType.Font).cfpk();
	}

	/// <summary>
	/// Gets the bytes of an external document using
	/// the resource loading callback.
	/// </summary>
	internal byte[] GetDocumentBytes(String baseUri, String uri)
	{
		return LoadResource(baseUri, uri, ResourceType.Document).cfpk();
	}

	/// <summary>
	/// Gets the text of an external CSS using
	/// the resource loading callback.
	/// </summary>
	internal String GetStyleSheetText(String baseUri, String uri)
	{
		jgd result = LoadResource(baseUri, uri, ResourceType.CssStyleSheet);
		if (result.cfpk() == null)
			return null;

		return Encoding.UTF8.GetString(result.cfpk());
	}

	/// <summary>
	/// Adds data to use for the specified URI.
	/// </summary>
	internal void AddOverride(String uri, byte[] data)
	{
		mOverrides[uri] = data;
	}

	/// <summary>
	/// Loads the linked image of the shape and sets the shape size from it.
	/// </summary>
	/// <param name="shape">The shape.</param>
	internal void ApplyLinkedImageSize(Shape shape)
	{
		if (!shape.ImageData.IsLinkOnly)
			return;

		jgd result;
		String baseUri = string.Empty;
		String uri = shape.ImageData.SourceFullName;
		result = LoadResource(baseUri, uri, ResourceType.Image);

		if (!ArrayUtil2.ctks(result.cfpk()))
			return;

		switch (result.cfpl())
		{
			case ResourceLoadingAction.UserProvided:
				shape.ImageData.ImageBytes = result.cfpk();
				break;
			case ResourceLoadingAction.Default:
				break;
			default:
				return;
		}

		ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(result.cfpk());
		double width = ConvertUtil.PixelToPoint((double)imageInfo.beyw(), imageInfo.beyy());
		double height = ConvertUtil.PixelToPoint((double)imageInfo.beyx(), imageInfo.beyz());

		shape.femx(width, height);
	}

	internal int ReadLimit() { return mMaxDownloadSizeInBytes; }

	internal void ReadLimit(int value) { mMaxDownloadSizeInBytes = value; }

	private byte[] LoadWithoutOverride(String baseUri, String uri)
	{
		// Drop the data supplied for the URI and load the image from its original location.
		if (mOverrides.Remove(uri))
		{
			return LoadResource(baseUri, uri, ResourceType.Image).cfpk();
		}
		return null;
	}

	private jgd LoadResource(String baseUri, String uri, ResourceType resourceType)
	{
		if (!StringHelper.IsValid(uri))
			return new jgd(null, ResourceLoadingAction.Default);

		jgd result = TryLoadEmbedded(uri, resourceType);
		if (result != null)
			return result;

		String loadUri = UriPathHelper.ResolveLocalPath(baseUri, uri);

		byte[] data = null;
		ResourceLoadingAction resourceLoadingCallback;

		if (mResourceLoadingCallback != null)
		{
			ResourceLoadingArgs args = new ResourceLoadingArgs(loadUri, uri, resourceType);
			resourceLoadingCallback = mResourceLoadingCallback.ResourceLoading(args);

			if (args.Uri != loadUri)
			{
				loadUri = args.Uri;
				if (resourceLoadingCallback == ResourceLoadingAction.Default)
				{
					result = TryLoadEmbedded(args.Uri, resourceType);
					if (result != null)
						return result;
				}
			}

			data = resourceLoadingCallback == ResourceLoadingAction.UserProvided
				? args.fgkm()
				: null;
		}
		else
			resourceLoadingCallback = ResourceLoadingAction.Default;

		if (resourceLoadingCallback == ResourceLoadingAction.Default)
			data = GetCachedOrDownload(uri, loadUri, resourceType);

		if (resourceType == ResourceType.Image)
			data = UnitFormatter.Decompress(data);

		return new jgd(data, resourceLoadingCallback);
	}

	private jgd TryLoadEmbedded(String uri, ResourceType resourceType)
	{
		// If we have a URI which indicates we should provide the resource ourselves then do that.
		ContentDecoder urlInfo = ContentDecoder.bnjv(uri);
		if (urlInfo != null)
		{
			if (urlInfo.bnjv().Length == 0)
			{
				WarnNotLoaded(uri);
				return new jgd(null, ResourceLoadingAction.UserProvided);
			}

			byte[] data = urlInfo.bnjy();
			return new jgd(resourceType == ResourceType.Image && !ImageCodecHelper.IsSvgBytes(data) ? urlInfo.bnjv() : data,
				ResourceLoadingAction.UserProvided);
		}
		return null;
	}

	private byte[] GetCachedOrDownload(String uri, String loadUri, ResourceType resourceType)
	{
		byte[] data;
		if (mOverrides.TryGetValue(uri, out data))
			return data;

		if (mDownloadedData.TryGetValue(loadUri, out data))
			return data;

		data = DownloadIfAllowed(loadUri, resourceType);
		mDownloadedData[loadUri] = data;
		return data;
	}

	private byte[] DownloadIfAllowed(String source, ResourceType resourceType)
	{
		bool allowLoading;
		switch (resourceType)
		{
			case ResourceType.Image:
				allowLoading = !UriPathHelper.IsFileScheme(source);
				break;
			case ResourceType.CssStyleSheet:
			case ResourceType.Document:
			case ResourceType.Font:
				allowLoading = true;
				break;
			default:
				allowLoading = false;
				break;
		}
		return allowLoading ? Download(source) : null;
	}

	private byte[] Download(String source)
	{
		byte[] data = null;
		{
			try
			{
				using (Stream stream = CultureLookup.beaq(source, mMaxDownloadSizeInBytes))
				{
					if (stream.Length > 0)
					{
						data = StreamUtil.ReadAllBytes(stream); //read bytes from stream
					}
				}
			}
			catch { }//ignore
		}

		if (data == null)
			WarnNotLoaded(source);
		return data;
	}

	private void WarnNotLoaded(String source)
	{
		if (mWarningCallback != null)
		{
			if (source.Length > 256)
				source = source.Substring(0, 256) + "...";

			mWarningCallback.Warning(new WarningInfo(WarningType.DataLoss, WarningSource.Html,
				StringTable2.Lookup(-2076258590) + source + StringTable2.Lookup(-2076928858)));
		}
	}

	private readonly IWarningCallback mWarningCallback;
	private readonly IResourceLoadingCallback mResourceLoadingCallback;

	/// <summary>
	/// Holds downloaded stream data indexed by its URI.
	/// </summary>
	private readonly Dictionary<String, byte[]> mDownloadedData = new Dictionary<String, byte[]>();

	/// <summary>
	/// Holds data supplied for specific URIs.
	/// </summary>
	private readonly Dictionary<String, byte[]> mOverrides = new Dictionary<String, byte[]>();

	/// <summary>
	/// The maximum size of downloaded content in bytes.
	/// </summary>
	private int mMaxDownloadSizeInBytes;
}
