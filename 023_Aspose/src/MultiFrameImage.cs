/*
 * Holds an ordered list of TiffImage frames as one image, with one active frame whose GetPalette()
 * object supplies the resolution and read-only values. Adding, inserting and replacing check each
 * frame's d() against this instance and pass the frame to v(this). Each such change, and each
 * removal, rebuilds the cached array that GetFrames and Children return. Removal refuses the
 * active frame and the only remaining frame. Methods such as ApplyFlagged, ApplyObject and
 * ResizeFrames loop over every frame, and LoadFromStream hands the frames in order to TiffImage.d
 * together with a reader from Codecs.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Category(CategoryKind.Image)]
internal sealed class MultiFrameImage : ImageSource, Kx, IVisitor, IFilterStage, IWritableTarget, IHeaderHolder, IHeaderAccess
{
	#region Fields

	/// <summary>
	/// Null means no frame has been chosen yet, and GetActiveFrame then falls back to the first
	/// frame.
	/// </summary>
	[ArrayProperty]
	private TiffImage m_activeFrame;
	/// <summary>
	/// A snapshot of m_frames: each add, insert, replace and removal rebuilds it, and GetFrames
	/// builds it only while it is null, so callers share one array.
	/// </summary>
	private TiffImage[] m_framesArray;
	/// <summary>
	/// Only AllChildrenValid reads this flag; it is set through SetFrozen.
	/// </summary>
	private bool m_frozen;
	[ArrayProperty]
	private readonly List<TiffImage> m_frames = new List<TiffImage>();
	/// <summary>
	/// Stays little-endian until a constructor copies the first frame's order or SetByteOrder
	/// changes it.
	/// </summary>
	[ArrayProperty]
	private ByteOrder m_byteOrder = ByteOrder.LittleEndian;

	#endregion
	#region Constructors

	/// <summary>Initializes a new instance of the <see cref="MultiFrameImage"/> class with specified frame.</summary>
	/// <param name="frame">Frame to add.</param>
	public MultiFrameImage(TiffImage frame)
	{
		if (frame == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405845766));
		// AppendFrame comes first because it passes the frame to v(this), and SetActiveFrame
		// throws for a non-null frame whose d() is not this instance.
		AppendFrame(frame);
		m_byteOrder = frame.GetPalette().GetByteOrder();
		SetActiveFrame(frame);
		((ImageSource2)this).bo_ = new kd(this);
		((ImageSource2)this).rFiFv(false);
	}

	/// <summary>Initializes a new instance of the <see cref="MultiFrameImage"/> class with specified frames.</summary>
	/// <param name="newFrames">Frames to add.</param>
	public MultiFrameImage(TiffImage[] newFrames)
	{
		if (newFrames == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405846015));
		// An empty array adds no frames, sets no active frame and leaves the byte order
		// little-endian.
		if (newFrames.Length > 0)
		{
			AddFrames(newFrames);
			SetActiveFrame(newFrames[0]);
			m_byteOrder = GetActiveFrame().GetPalette().GetByteOrder();
		}
		((ImageSource2)this).bo_ = new kd(this);
		((ImageSource2)this).rFiFv(false);
	}

	[ConstructorMarker]
	protected MultiFrameImage()
	{
	}

	#endregion
	#region Properties

	public override ImageFormat2 Depth
	{
		get { return ImageFormat2.Tiff; }
	}

	public override bool BoolFlag
	{
		get
		{
			nbk(ErrorHelper.d((string)null));
			return GetActiveFrame().GetPalette().IsReadOnly;
		}
		set
		{
			// Writes IsReadOnly on the active frame only, then calls ApplyGradientMap on that
			// frame.
			GetActiveFrame().GetPalette().IsReadOnly = value;
			GetActiveFrame().ApplyGradientMap();
			nbk(ErrorHelper.d((string)null));
		}
	}

	public override double HorizontalResolution
	{
		get
		{
			// Falls back to the base value when the active frame has no X resolution.
			if (GetActiveFrame().GetPalette().GetXResolution() == null)
			{
				return base.HorizontalResolution;
			}
			nbk(ErrorHelper.d((string)null));
			return GetActiveFrame().GetPalette().GetXResolution().jem();
		}
		set
		{
			// Keeps the current vertical value, read from the frame or from base when it is
			// missing, and writes both axes through SetResolution.
			if (GetActiveFrame().GetPalette().GetYResolution() == null)
			{
				SetResolution(value, base.VerticalResolution);
			}
			else
			{
				SetResolution(value, (double)GetActiveFrame().GetPalette().GetYResolution().jem());
			}
			sFiFc(true);
			nbk(ErrorHelper.d((string)null));
		}
	}

	public override double VerticalResolution
	{
		get
		{
			if (GetActiveFrame().GetPalette().GetYResolution() == null)
			{
				return base.VerticalResolution;
			}
			nbk(ErrorHelper.d((string)null));
			return GetActiveFrame().GetPalette().GetYResolution().jem();
		}
		set
		{
			// Mirrors the HorizontalResolution setter with the axes swapped.
			if (GetActiveFrame().GetPalette().GetXResolution() == null)
			{
				SetResolution(base.HorizontalResolution, value);
			}
			else
			{
				SetResolution((double)GetActiveFrame().GetPalette().GetXResolution().jem(), value);
			}
			sFiFc(true);
			nbk(ErrorHelper.d((string)null));
		}
	}

	public override int FrameCount
	{
		get
		{
			nbk(ErrorHelper.d((string)null));
			return m_frames.Count;
		}
	}

	public override BindingSource[] Children
	{
		get
		{
			nbk(ErrorHelper.d((string)null));
			// Returns the shared cached array from GetFrames, not a fresh copy.
			BindingSource[] result = GetFrames();
			return result;
		}
	}

	internal override BindingSource EnumerateChildren
	{
		get
		{
			nbk(ErrorHelper.d((string)null));
			return GetActiveFrame();
		}
	}

	public override bool ApplySketchEffect
	{
		get { return base.ApplySketchEffect; }
	}

	#endregion
	#region Public Methods

	/// <summary>Gets the byte ordering of the multipage image.</summary>
	/// <returns>The byte ordering in the image.</returns>
	public ByteOrder GetPalette()
	{
		((StreamBase)this).c();
		nbk(ErrorHelper.d((string)null));
		// Returns the stored byte order, not the active frame's.
		return m_byteOrder;
	}

	/// <summary>Sets the byte ordering of the multipage image.</summary>
	/// <param name="value">The byte ordering.</param>
	public void SetByteOrder(ByteOrder value)
	{
		((StreamBase)this).c();
		m_byteOrder = value;
		sFiFc(true);
		nbk(ErrorHelper.d((string)null));
	}

	public TiffImage GetActiveFrame()
	{
		((StreamBase)this).c();
		// Chooses the first frame lazily; on an empty list the List indexer throws
		// ArgumentOutOfRangeException.
		if (m_activeFrame == null)
		{
			m_activeFrame = m_frames[0];
		}
		nbk(ErrorHelper.d((string)null));
		return m_activeFrame;
	}

	/// <summary> Sets the active frame.</summary>
	/// <param name="frame">The frame to set as active one.</param>
	public void SetActiveFrame(TiffImage frame)
	{
		((StreamBase)this).c();
		// Null is accepted and clears the choice, so the next GetActiveFrame falls back to the
		// first frame; DisposeManaged passes null here.
		if (frame != null && !ReferenceEquals(((BindingSource)frame).d(), this))
		{
			throw new ResultException(ResourceStrings.GetString(-1405845996));
		}
		m_activeFrame = frame;
		nbk(ErrorHelper.d((string)null));
	}

	public TiffImage[] GetFrames()
	{
		((StreamBase)this).c();
		nbk(ErrorHelper.d((string)null));
		// Built only when no snapshot exists, because the mutating methods replace it themselves.
		if (m_framesArray == null)
		{
			m_framesArray = m_frames.ToArray();
		}
		return m_framesArray;
	}

	public override void DisposeFrames()
	{
		// Calls sFiFd on every frame but leaves the list and the active frame unchanged.
		m_frames.ForEach(frame => ((BindingSource)frame).sFiFd());
	}

	public override DirectoryBase GetDirectory()
	{
		nbk(ErrorHelper.d((string)null));
		if (GetActiveFrame() != null)
		{
			return GetActiveFrame().GetPalette();
		}
		List<TiffImage> frames = m_frames;
		if (frames != null && frames.Count > 0 && frames[0] != null)
		{
			return frames[0].GetPalette();
		}
		throw new ResultException(ResourceStrings.GetString(-1405845935));
	}

	public void AddFromImage(ImageSource2 image)
	{
		if (image == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405845603));
		// The source is wrapped in a new TiffImage, which goes through InsertFrame as the last
		// frame.
		AppendFrame(new TiffImage(image));
		nbk(ErrorHelper.d((string)null));
	}

	public void ReleaseFrames()
	{
		foreach (TiffImage frame in m_frames)
		{
			frame.ResizeToMatchResolution();
		}
		nbk(ErrorHelper.d((string)null));
	}

	public override void SetResolution(double horizontal, double vertical)
	{
		// Convert.ToUInt32 rounds to the nearest integer with ties to even, so 96.6 becomes 97 and
		// 72.5 becomes 72, and values that round below zero throw OverflowException. Both axes are
		// written on the active frame only.
		GetActiveFrame().GetPalette().SetXResolution(new Rational(Convert.ToUInt32(horizontal)));
		GetActiveFrame().GetPalette().SetYResolution(new Rational(Convert.ToUInt32(vertical)));
		nbk(ErrorHelper.d((string)null));
	}

	public override void ApplyFlagged(bool flag, Color2 color)
	{
		lock (StateLock)
		{
			try
			{
				AcquireLock();
				foreach (TiffImage frame in m_frames)
				{
					frame.ApplyFlagged(flag, color);
				}
			}
			finally
			{
				// ReleaseLock sits in finally, so it runs even when a frame throws, and the
				// remaining frames are then skipped.
				ReleaseLock();
			}
		}
	}

	public void AppendFrame(TiffImage frame)
	{
		((StreamBase)this).c();
		nbk(ErrorHelper.d((string)null));
		// Appending is an insert at Count, so every InsertFrame check applies.
		InsertFrame(m_frames.Count, frame);
	}

	public void AppendFramesFrom(MultiFrameImage image)
	{
		nbk(ErrorHelper.d((string)null));
		int count = image.m_frames.Count;
		for (int i = 0; i < count; i++)
		{
			TiffImage frame = image.m_frames[i];
			if (frame != null)
			{
				// Each non-null source frame is copied with TiffImage.CopyFrom and the copy is
				// appended, so the source image keeps its own frames.
				TiffImage copy = TiffImage.CopyFrom(frame);
				AppendFrame(copy);
			}
		}
	}

	public void AddFrames(TiffImage[] newFrames)
	{
		((StreamBase)this).c();
		// All checks run before any change. A null array or element throws ArgumentNullException,
		// and a frame whose d() is neither null nor this instance throws ResultException, so a
		// rejected call adds nothing.
		if (newFrames == null || Array.Exists(newFrames, frame => frame == null))
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405845600), ResourceStrings.GetString(-1405845577));
		}
		nbk(ErrorHelper.d((string)null));
		for (int i = 0; i < newFrames.Length; i++)
		{
			BindingSource owner = ((BindingSource)newFrames[i]).d();
			if (!ReferenceEquals(owner, this) && owner != null)
			{
				throw new ResultException(ResourceStrings.GetString(-1405845544));
			}
		}
		foreach (TiffImage frame in newFrames)
		{
			((BindingSource)frame).v(this);
		}
		m_frames.AddRange(newFrames);
		m_framesArray = m_frames.ToArray();
	}

	public void InsertFrame(int position, TiffImage frame)
	{
		((StreamBase)this).c();
		if (frame == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405845753));
		BindingSource owner = ((BindingSource)frame).d();
		// Only a frame whose d() is null or this instance passes, so a frame already in this image
		// can be added a second time.
		if (!ReferenceEquals(owner, this) && owner != null)
		{
			throw new ResultException(ResourceStrings.GetString(-1405845544));
		}
		nbk(ErrorHelper.d((string)null));
		// List.Insert accepts positions 0 through Count; any other position throws
		// ArgumentOutOfRangeException.
		m_frames.Insert(position, frame);
		((BindingSource)frame).v(this);
		m_framesArray = m_frames.ToArray();
	}

	public TiffImage ReplaceFrame(int position, TiffImage frame)
	{
		((StreamBase)this).c();
		if (frame == null) throw new ArgumentNullException(ResourceStrings.GetString(-1405845750));
		BindingSource owner = ((BindingSource)frame).d();
		if (!ReferenceEquals(owner, this) && owner != null)
		{
			throw new ResultException(ResourceStrings.GetString(-1405845544));
		}
		nbk(ErrorHelper.d((string)null));
		((BindingSource)frame).v(this);
		TiffImage old = m_frames[position];
		m_frames.RemoveAt(position);
		m_frames.Insert(position, frame);
		m_framesArray = m_frames.ToArray();
		// If the replaced frame was active, the first frame becomes active, which is the new frame
		// when position is 0.
		if (ReferenceEquals(GetActiveFrame(), old))
		{
			SetActiveFrame(m_frames[0]);
		}
		((BindingSource)old).v((BindingSource)null);
		return old;
	}

	#region Remove frames

	/// <summary>Removes the frame at specified position</summary>
	/// <param name="position">The position of frame to remove.</param>
	/// <returns>The removed frame.</returns>
	public TiffImage ApplyIntAmount(int position)
	{
		((StreamBase)this).c();
		TiffImage frame;
		// Three rules are checked in order: the position is in range, the frame is not active, and
		// more than one frame exists; each failure throws ResultException. With three frames and
		// frame 0 active, removing 0 throws and removing 2 succeeds.
		if (position >= 0 && position < m_frames.Count)
		{
			frame = m_frames[position];
			if (ReferenceEquals(GetActiveFrame(), frame))
			{
				throw new ResultException(ResourceStrings.GetString(-1405845743));
			}
			if (m_frames.Count > 1)
			{
				m_frames.RemoveAt(position);
				m_framesArray = m_frames.ToArray();
			}
			else
			{
				throw new ResultException(ResourceStrings.GetString(-1405845702));
			}
			((BindingSource)frame).v((BindingSource)null);
		}
		else
		{
			throw new ResultException(ResourceStrings.GetString(-1405845672));
		}
		nbk(ErrorHelper.d((string)null));
		return frame;
	}

	/// <summary>Removes the specified frame from the multipage image.</summary>
	/// <param name="frame">The frame to remove.</param>
	public void RemoveFrame(TiffImage frame)
	{
		// IndexOf finds the first matching entry, and a frame that is not in the list throws
		// ArgumentException before anything is removed.
		int position = m_frames.IndexOf(frame);
		if (position < 0)
			throw new ArgumentException(ResourceStrings.GetString(-1405845644), ResourceStrings.GetString(-1405847396));
		ApplyIntAmount(position);
	}

	#endregion

	public void ResizeFrames(int width, int height, ResampleFilter filter)
	{
		// Every frame is scaled by the image's own Width and Height ratios, rounding half up.
		// Shrinking Width from 200 to 100 gives a ratio of 0.5, so a 301-pixel frame becomes
		// (int)(150.5 + 0.5) = 151.
		double ratioX = (double)width / Width;
		double ratioY = (double)height / Height;
		foreach (TiffImage frame in m_frames)
		{
			int newWidth = (int)(ratioX * frame.Width + 0.5);
			int newHeight = (int)(ratioY * frame.Height + 0.5);
			frame.SetSizeWithNI(newWidth, newHeight, filter);
		}
	}

	/// <summary>
	/// This override and the ones after it through SetSizeWithWG only forward to the base
	/// implementation.
	/// </summary>
	public override void ApplyToChildren(int index, ResampleFilter filter)
	{
		base.ApplyToChildren(index, filter);
	}

	public override void ApplyReverse(int index, ResampleFilter filter)
	{
		base.ApplyReverse(index, filter);
	}

	public override void ApplyOrientation(RotateFlip rotateFlip)
	{
		base.ApplyOrientation(rotateFlip);
	}

	public override void CopyFromSource(ImageBuffer2 source, int index, ColorPalette3 palette)
	{
		base.CopyFromSource(source, index, palette);
	}

	public override void RotateWithOptions(float angle, bool resize, Color2 background)
	{
		base.RotateWithOptions(angle, resize, background);
	}

	public override void ReplaceRegion(ImageRegion region)
	{
		base.ReplaceRegion(region);
	}

	public override void ApplyBounds(int x, int y, int width, int height)
	{
		base.ApplyBounds(x, y, width, height);
	}

	public override void FillWithByte(byte value)
	{
		base.FillWithByte(value);
	}

	public override void ApplyAutoOrientation()
	{
		base.ApplyAutoOrientation();
	}

	public override void ScaleByFactor(double factor, int mode)
	{
		base.ScaleByFactor(factor, mode);
	}

	public override void FlipHorizontalCommand()
	{
		base.FlipHorizontalCommand();
	}

	public override void SetGrayLevel(float level)
	{
		base.SetGrayLevel(level);
	}

	public override void SetChannalraRexs(float red, float green, float blue)
	{
		base.SetChannalraRexs(red, green, blue);
	}

	public override void ApplyPlaneIndex(int index)
	{
		base.ApplyPlaneIndex(index);
	}

	public override void SetUniformLevel(float level)
	{
		base.SetUniformLevel(level);
	}

	public override void ApplyWithStyle(ImageRegion region, ProviderBase provider)
	{
		base.ApplyWithStyle(region, provider);
	}

	public override void SetSizeWithNI(int width, int height, ResampleFilter filter)
	{
		base.SetSizeWithNI(width, height, filter);
	}

	public override void SetSizeWithWG(int width, int height, ResizeOptions options)
	{
		base.SetSizeWithWG(width, height, options);
	}

	public bool IsFrozenState()
	{
		return m_frozen;
	}

	public void SetFrozen(bool value)
	{
		m_frozen = value;
	}

	public override void AllChildrenValid()
	{
		// The base check runs only while the frozen flag is set; otherwise the call does nothing.
		if (IsFrozenState())
		{
			base.AllChildrenValid();
		}
	}

	#endregion
	#region Protected Methods

	protected override void LoadFromStream(Stream stream)
	{
		((StreamBase)this).c();
		rFiFb();
		using (ByteSource source = new ByteSource(stream))
		{
			// Called so that the frame snapshot exists; its return value is not used.
			GetFrames();
			// True only for subclasses, never for MultiFrameImage itself.
			bool multiframe = GetType() != typeof(MultiFrameImage);
			// The reader is built with the stored byte order, and the ByteSource is disposed once
			// WriteFrames returns.
			BaseReader2 writer = Codecs.CreateReader(source, m_byteOrder, multiframe);
			WriteFrames(writer);
		}
	}

	protected override void DisposeManaged()
	{
		// Base cleanup runs first, then the list is emptied and the active frame is cleared; the
		// frames themselves are not passed to DisposeFrames here.
		base.DisposeManaged();
		m_frames.Clear();
		SetActiveFrame(null);
	}

	/// <summary>
	/// Does nothing, so size changes are not passed on to the frames.
	/// </summary>
	protected override void OnSizeChanged(int width, int height)
	{
	}

	#endregion
	#region Internal Methods

	internal override void ApplyObject(object value)
	{
		// The base object is updated first, then each frame in list order.
		base.ApplyObject(value);
		foreach (TiffImage frame in m_frames)
		{
			frame.ApplyObject(value);
		}
	}

	internal override bool ApplyMessage(StateSynchronizer synchronizer)
	{
		// When base returns false the frames are skipped; otherwise the frames' own results are
		// ignored and true is returned.
		if (!base.ApplyMessage(synchronizer))
			return false;

		foreach (TiffImage frame in m_frames)
			frame.ApplyMessage(synchronizer);

		return true;
	}

	#endregion
	#region Private Methods

	private void WriteFrames(BaseReader2 writer)
	{
		((StreamBase)this).c();
		// d(0L) and ZLiFv are called on the reader before any frame is handled.
		writer.d(0L);
		writer.ZLiFv();
		SourceBinder binder = new SourceBinder();
		List<TiffImage> frames = m_frames;
		for (int i = 0; i < frames.Count; i++)
		{
			TiffImage frame = frames[i];
			// The binder is attached around each frame's TiffImage.d call and detached right after
			// it.
			binder.Attach(i, frame);
			// The directory is null when the frame's GetPalette().GetPalette() result is not a
			// TiffDirectory, and the flag passed next is true only for the last frame.
			TiffDirectory directory = frame.GetPalette().GetPalette() as TiffDirectory;
			TiffImage.d(frame, writer, i == frames.Count - 1, directory, frame.Width);
			binder.Detach();
		}
	}

	#endregion
}
