using GalnoRas.Redaction.Options;
using System.IO;

internal abstract class PreviewPageRenderer
{
	private PreviewOptions options;

	protected PreviewPageRenderer(PreviewOptions previewOptions)
	{
		SetOptions(previewOptions);
	}

	protected PreviewOptions GetOptions()
	{
		return options;
	}

	private void SetOptions(PreviewOptions value)
	{
		options = value;
	}

	/// <summary>
	/// Pages are rendered in the order of PageNumbers, and each page gets its own stream.
	/// </summary>
	public void RenderAllPages()
	{
		foreach (int num in GetOptions().PageNumbers)
		{
			Stream stream = null;
			try
			{
				stream = GetOptions().CreatePageStream(num);
				RenderPage(num, stream);
			}
			finally
			{
				// When ReleasePageStream is set, the callback owns the stream and gets it back,
				// even if rendering throws. Otherwise the stream is always closed.
				if (GetOptions().ReleasePageStream != null && stream != null)
				{
					GetOptions().ReleasePageStream(num, stream);
				}
				else if (stream != null)
				{
					stream.Close();
				}
			}
		}
	}

	protected abstract void RenderPage(int number, Stream stream);
}
