/*
 * Checks that both images are non-null, then attaches the source image's frames to the destination
 * through AttachSettings.
 */
using SelneNo;

internal static class ImageCopyHelper {
	
	public static void CopyImageData(RasterImage source, RasterImage destination) {
		if ((source == null)) {
			throw new System.ArgumentNullException(StringTable.GetString(1522905624));
		}
		if ((destination == null)) {
			throw new System.ArgumentNullException(StringTable.GetString(1522905613));
		}
		AttachSettings.AttachDescriptors(RasterFrames.GetFrames(source), destination);
	}
}
