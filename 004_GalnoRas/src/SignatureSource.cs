/*
 * Carries the input for a signature operation, either text content or a stream, with its settings
 * and an ownership flag. That flag decides whether the stream is dropped or kept on release and
 * rewind. Text sources never get a stream, so their length reads as 0.
 */
using GalnoRas.Signature;
using System.IO;

internal class SignatureSource
{
	private SignatureSource(SignatureSettings settings)
	{
		this.SetContent(string.Empty);
		this.SetStream(null);
		this.SetSettings(settings);
		this.SetOwnsStream(false);
	}

	/// <summary>
	/// Stream sources start with OwnsStream true, text sources with false.
	/// </summary>
	internal SignatureSource(Stream stream, SignatureSettings settings) : this(settings)
	{
		this.SetStream(stream);
		this.SetOwnsStream(true);
	}

	public SignatureSource(string content, SignatureSettings settings) : this(settings)
	{
		this.SetContent(content);
		this.SetOwnsStream(false);
	}

	public string GetContent() =>
		this.content;

	public void SetContent(string value)
	{
		this.content = value;
	}

	protected Stream GetStream() =>
		this.stream;

	protected void SetStream(Stream value)
	{
		this.stream = value;
	}

	public SignatureSettings GetSettings() =>
		this.settings;

	public void SetSettings(SignatureSettings value)
	{
		this.settings = value;
	}

	public bool OwnsStream() =>
		this.ownsStream;

	public void SetOwnsStream(bool value)
	{
		this.ownsStream = value;
	}

	public long GetStreamLength() =>
		(this.GetStream() != null) ? this.GetStream().Length : 0L;

	/// <summary>
	/// When OwnsStream is false the stream is closed, disposed and dropped. A stream that remains
	/// is moved back to its start if it can seek.
	/// </summary>
	public virtual void ReleaseStream()
	{
		if (!this.OwnsStream() && this.GetStream() != null)
		{
			this.GetStream().Close();
			this.GetStream().Dispose();
			this.SetStream(null);
		}
		if (this.GetStream() != null && this.GetStream().CanSeek)
		{
			this.GetStream().Seek(0L, SeekOrigin.Begin);
		}
	}

	/// <summary>
	/// A seekable stream is rewound in place. A non-seekable one that is not owned is closed,
	/// disposed and dropped.
	/// </summary>
	public virtual void Rewind()
	{
		if (this.GetStream() != null)
		{
			if (this.GetStream().CanSeek)
			{
				this.GetStream().Seek(0L, SeekOrigin.Begin);
				return;
			}
			if (!this.OwnsStream())
			{
				this.GetStream().Close();
				this.GetStream().Dispose();
				this.SetStream(null);
				return;
			}
			this.GetStream().Seek(0L, SeekOrigin.Begin);
		}
	}

	private string content;

	private Stream stream;

	private SignatureSettings settings;

	private bool ownsStream;
}
