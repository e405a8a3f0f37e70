/*
 * Multipage cache loader for WebP images that always reports raw data as unavailable and its raw
 * data settings as null.
 */
using SelneNo.FileFormats.Webp;

internal sealed class WebPCachedImage : CachedMultipageImageLoader {
	public WebPCachedImage(WebPImage image) : base(image) {
	}

	public override bool IsRawDataAvailable {
		get {
			return false;
		}
	}

	public override SelneNo.RawDataSettings RawDataSettings {
		get {
			return null;
		}
	}
}
