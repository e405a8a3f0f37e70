/*
 * Implements the partial ARGB32 pixel loader by forwarding each Process call, with this instance,
 * the rectangle, the pixel buffer and the start and end points, through a BridgeInvoker obtained
 * from Resources.
 */
using SelneNo.ProgressManagement;

internal sealed class PartialArgb32LoaderProxy : global::SelneNo.IPartialArgb32PixelLoader {
	private readonly global::SelneNo.IPartialArgb32PixelLoader innerLoader;

	public PartialArgb32LoaderProxy(global::SelneNo.IPartialArgb32PixelLoader loader) {
		innerLoader = loader;
	}

	public void Process(global::SelneNo.Rectangle rectangle, int[] pixels, global::SelneNo.Point start, global::SelneNo.Point end) {
		((BridgeInvoker)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd())
				.cxyk(Resources.OpenResource(), "(c=--1,CW!", this, rectangle, pixels, start, end);
	}
}
