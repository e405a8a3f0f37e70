using System.Drawing;

/// <summary>
/// Utility class for wrapping images and creating copies of GDI+ attributes and pens.
/// </summary>
internal static class DrawingWrappers {

	/// <summary>
	/// Wraps a <see cref="System.Drawing.Image"/>.
	/// </summary>
	/// <param name="original">The image to wrap.</param>
	/// <returns>A new <see cref="ImageWrapper"/> instance for the image.</returns>
	public static ProfileWriter WrapImage(Image original) {
		return new ImageWrapper(original);
	}

	/// <summary>
	/// Creates a copy of a <see cref="System.Drawing.Imaging.ImageAttributes"/> instance.
	/// </summary>
	/// <param name="original">The attributes to copy.</param>
	/// <returns>A new wrapper containing a cloned attribute set.</returns>
	public static ImageAttributes CloneAttributes(System.Drawing.Imaging.ImageAttributes original) {
		// Clone gives an independent attribute set, so later changes to the original do not reach
		// the copy. A null original throws NullReferenceException.
		return new ImageAttributes((System.Drawing.Imaging.ImageAttributes)original.Clone());
	}

	/// <summary>
	/// Creates a copy of a <see cref="System.Drawing.Pen"/>.
	/// </summary>
	/// <param name="original">The pen to copy.</param>
	/// <returns>A new <see cref="Brush2"/> instance containing a cloned pen.</returns>
	public static Brush2 ClonePen(System.Drawing.Pen original) {
		// The pen is cloned, so the caller still owns and must dispose the original.
		return new Brush2((System.Drawing.Pen)original.Clone());
	}
}
