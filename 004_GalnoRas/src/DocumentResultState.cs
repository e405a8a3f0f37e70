using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Signature.Domain;

/// <summary>
/// Per-image state for a signature operation: the source image stream, the rendered result and the
/// outcome. This object disposes every stream and image it holds.
/// </summary>
internal sealed class DocumentResultState : ICloneable
{
	#region Fields

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int _index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream _image;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream _renderedImage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SelneNo.Image _renderedImageInstance;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IResult _result;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentResultSignature _resultSignature;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isFailed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _errorMessage;

	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="DocumentResultState"/> class.
	/// </summary>
	/// <param name="frame">Image frame.</param>
	internal DocumentResultState(IImageFrame frame)
	{
		Index = frame.Width() + 1;
		// "{0:00}" pads to at least two digits: Index 7 gives "Image-07" and Index 123 gives
		// "Image-123".
		Name = "Image-" + string.Format("{0:00}", Index);
		Image = frame.Data();
		// The signature result is built from the same frame as the image data.
		ResultSignature = new DocumentResultSignature(frame);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DocumentResultState"/> class.
	/// </summary>
	/// <param name="signObject">The object to copy.</param>
	internal DocumentResultState(DocumentResultState signObject)
	{
		// The copy shares ResultSignature by reference, but each image stream is copied into a new
		// MemoryStream.
		Name = signObject.Name;
		ResultSignature = signObject.ResultSignature;
		IsFailed = signObject.IsFailed;
		if (signObject.Image != null)
		{
			Image = new MemoryStream();
			// The source is rewound so its whole content is copied. Afterwards both streams are
			// positioned at their end.
			signObject.Image.Seek(0, SeekOrigin.Begin);
			signObject.Image.CopyTo(Image);
		}

		if (signObject.RenderedImage != null)
		{
			RenderedImage = new MemoryStream();
			signObject.RenderedImage.Seek(0, SeekOrigin.Begin);
			signObject.RenderedImage.CopyTo(RenderedImage);
		}
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the name.
	/// </summary>
	/// <value>The name.</value>
	internal string Name
	{
		get { return _name; }
		private set { _name = value; }
	}

	/// <summary>
	/// Gets the index.
	/// </summary>
	/// <value>The index.</value>
	internal int Index
	{
		get { return _index; }
		private set { _index = value; }
	}

	/// <summary>
	/// Gets the image.
	/// </summary>
	/// <value>The image.</value>
	internal Stream Image
	{
		get { return _image; }
		private set { _image = value; }
	}

	/// <summary>
	/// Gets the rendered image.
	/// </summary>
	/// <value>The resulting image, to display.</value>
	internal Stream RenderedImage
	{
		get { return _renderedImage; }
		private set { _renderedImage = value; }
	}

	/// <summary>
	/// Gets or sets the instance of the image.
	/// </summary>
	/// <value>The image instance.</value>
	internal SelneNo.Image RenderedImageInstance
	{
		get { return _renderedImageInstance; }
		set { _renderedImageInstance = value; }
	}

	/// <summary>
	/// Gets or sets the result node.
	/// </summary>
	/// <value>The result node.</value>
	internal IResult Result
	{
		get { return _result; }
		set { _result = value; }
	}

	/// <summary>
	/// Gets or sets the result signature.
	/// </summary>
	/// <value>The result signature.</value>
	internal DocumentResultSignature ResultSignature
	{
		get { return _resultSignature; }
		set { _resultSignature = value; }
	}

	/// <summary>
	/// Gets a value indicating whether operation was failed.
	/// </summary>
	/// <value><c>true</c> if is failed; otherwise, <c>false</c>.</value>
	internal bool IsFailed
	{
		get { return _isFailed; }
		private set { _isFailed = value; }
	}

	/// <summary>
	/// Gets the error message.
	/// </summary>
	/// <value>The error message.</value>
	internal string ErrorMessage
	{
		get { return _errorMessage; }
		private set { _errorMessage = value; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// Sets the added file.
	/// </summary>
	/// <param name="res">The res.</param>
	/// <param name="stream">The stream.</param>
	internal void SetResultAfterAdd(IResult res, Stream stream)
	{
		// The source image stream is disposed and dropped. The passed stream becomes the rendered
		// image, and this object now owns it.
		this.Image.Dispose();
		this.Image = null;
		this.RenderedImage = stream;
		this.Result = res;

		// set position to avoid exception while loading the image
		if (this.RenderedImage != null && this.RenderedImage.CanSeek)
		{
			this.RenderedImage.Seek(0, SeekOrigin.Begin);
		}

		// The loaded image is kept in RenderedImageInstance and released by Dispose13.
		this.RenderedImageInstance = SelneNo.Image.Load(this.RenderedImage);
		// The destination size is the full stream length, not the bytes remaining from the current
		// position.
		this.ResultSignature.SetDestinDocumentSize(stream.Length);
		this.ResultSignature.CopyFrom(res);
	}

	/// <summary>
	/// Sets the deleted file.
	/// </summary>
	/// <param name="res">The res.</param>
	internal void SetResultAfterDelete(IResult res)
	{
		// After a delete no image stream is kept and the destination size is recorded as 0.
		this.Image.Dispose();

		this.Image = null;
		this.RenderedImage = null;
		this.Result = res;
		this.ResultSignature.SetDestinDocumentSize(0);
		this.ResultSignature.CopyFrom(res);
	}

	/// <summary>
	/// Sets the operation.
	/// </summary>
	/// <param name="exception">The exception.</param>
	internal void SetException(Exception exception)
	{
		this.IsFailed = true;
		// Only the message is kept; the exception object itself is not stored.
		this.ErrorMessage = exception.Message;
	}

	/// <summary>
	/// Disposes resources.
	/// </summary>
	public void Dispose13()
	{
		// Each resource is disposed only if present and then nulled, so a second call does
		// nothing.
		if (this.Image != null)
		{
			this.Image.Dispose();
		}

		this.Image = null;

		if (this.RenderedImage != null)
		{
			this.RenderedImage.Dispose();
		}

		this.RenderedImage = null;

		if (this.RenderedImageInstance != null)
		{
			this.RenderedImageInstance.Dispose();
		}

		this.RenderedImageInstance = null;
	}

	/// <summary>
	/// Clones this object
	/// </summary>
	/// <returns>Returns cloned object</returns>
	public object Clone()
	{
		// Delegates to the copy constructor, so image streams are copied and ResultSignature is
		// shared.
		return new DocumentResultState(this);
	}

	#endregion
}
