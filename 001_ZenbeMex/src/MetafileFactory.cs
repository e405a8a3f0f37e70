/// <summary>
/// Creates a Metafile recorded against a screen device context and hands it to SetImage. The static
/// emfOnly flag, once set by EnableEmfOnly, makes every later instance use EmfOnly instead of
/// EmfPlusDual.
/// </summary>
internal sealed class MetafileFactory : IGraphicsSurface
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static bool emfOnly;

	private MetafileFactory()
	{
		SetImage(MetafileFactory.CreateMetafile());
	}

	public MetafileFactory(int width, int height) : this()
	{
	}

	public static void EnableEmfOnly()
	{
		MetafileFactory.emfOnly = true;
	}

	private static System.Drawing.Imaging.Metafile CreateMetafile()
	{
		System.Drawing.Imaging.Metafile result;
		using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
		{
			System.IntPtr hdc = graphics.GetHdc();
			try
			{
				result = new System.Drawing.Imaging.Metafile(hdc, MetafileFactory.emfOnly ? System.Drawing.Imaging.EmfType.EmfOnly : System.Drawing.Imaging.EmfType.EmfPlusDual);
			}
			finally
			{
				// Releasing the HDC inside finally returns it even when the Metafile constructor
				// throws.
				graphics.ReleaseHdc(hdc);
			}
		}
		return result;
	}
}
