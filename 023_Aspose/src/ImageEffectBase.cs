/// <summary>
/// Abstract image whose reported size is its truncated ScaleX and ScaleY values, with both scale
/// fields starting at -1. It keeps a lock-guarded list of NU listeners that RenderTo calls one by
/// one, logging and skipping any that throw. LoadState builds a state object through the
/// overridable factories CreateStateObject and CreateRenderOptions and then fills it from a
/// three-value array, while ApplyState passes state on to wS.d. Align, ApplyRotateFlip and
/// SetBounds turn layout requests into Rotate and ApplyTransform calls with computed bounds, ratios
/// and the opacity field.
/// </summary>
[ArrayLayout(ClassKind.Abstract)]
internal abstract class ImageEffectBase : ImageBase, nN {
	/// <summary>
	/// Passed as alpha to ApplyTransform by SetBounds and every flip case; Align's scaling branch
	/// passes 1.
	/// </summary>
	protected float opacity = 0.75f;

	/// <summary>
	/// Width and Height truncate these, so until a subclass sets or overrides them the reported
	/// size is -1 by -1.
	/// </summary>
	protected float scaleX = -1f;

	protected float scaleY = -1f;

	/// <summary>
	/// Every access locks the list itself, so AddListener from another thread waits until a running
	/// RenderTo pass has finished.
	/// </summary>
	private System.Collections.Generic.List<NU> listeners = new System.Collections.Generic.List<NU>();

	protected ImageEffectBase() {
	}

	[System.Runtime.CompilerServices.SpecialName]
	public FloatPoint Scale() {
		return new FloatPoint(ScaleX(), ScaleY());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual float ScaleX() {
		return scaleX;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual float ScaleY() {
		return scaleY;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Width() {
		return (int)ScaleX();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Height() {
		return (int)ScaleY();
	}

	internal bool HasHandlers() {
		lock (listeners) {
			return listeners.Count > 0;
		}
	}

	public override IImageData LoadState(object[] state) {
		IImageData imageData = CreateInitialState();
		RestoreFields(imageData.c, state);
		return imageData;
	}

	public virtual ItemInfo[] GetItems() {
		System.Collections.Generic.List<ItemInfo> list = new System.Collections.Generic.List<ItemInfo>();
		// HFiFd's result must be an NUb or the cast throws; CollectItems flattens it, and any item
		// whose ItemInfo construction throws is left out without notice.
		foreach (MUb item in CollectItems((NUb)HFiFd(new CG(), RenderMode.Jpeg, IntRect.GetEmpty()))) {
			try {
				ItemInfo info = new ItemInfo(item.d(), true);
				list.Add(info);
			} catch {
			}
		}

		isf(rN.d((string)null));
		return list.ToArray();
	}

	public virtual void AddDefaultHandler() {
		YU handler = new YU();
		AddListener(handler);
	}

	public virtual void AddHandler(NullableSettings settings) {
		YU handler = new YU(settings);
		AddListener(handler);
	}

	/// <summary>
	/// The state object is created first and its c receives the render options afterwards, so a
	/// subclass can override either factory on its own.
	/// </summary>
	internal IImageData CreateInitialState() {
		IImageData imageData = CreateStateObject();
		imageData.c = CreateRenderOptions();
		return imageData;
	}

	internal virtual IImageData CreateStateObject() {
		return new CG();
	}

	internal virtual RenderOptions CreateRenderOptions() {
		return new RenderOptions();
	}

	internal override ImageBase ApplyState(IImageData options) {
		// A null state throws DocumentStateException; otherwise it is passed along with the
		// current Width.
		if (options == null) {
			throw new DocumentStateException(ResourceCache.Lookup(596798668));
		}

		return wS.d(this, options, Width());
	}

	internal virtual void RenderTo(StreamList2 target, FloatRectangle bounds) {
		RenderTo(target, bounds, new Tu());
	}

	internal virtual void RenderTo(StreamList2 target, FloatRectangle bounds, Tu context) {
		lock (listeners) {
			foreach (NU item in listeners) {
				try {
					// Locking target serializes listeners writing to the same target across
					// threads; an exception from one listener is logged with its message and the
					// loop moves on to the next.
					lock (target) {
						item.NUiFd(target, bounds, context);
					}
				} catch (System.Exception ex) {
					zT.d(ResourceCache.Lookup(596798477) + ex.Message, lT.Error);
				}
			}
		}
	}

	protected void AddListener(NU listener) {
		lock (listeners) {
			listeners.Add(listener);
		}
	}

	internal override System.Guid NewId() {
		return System.Guid.NewGuid();
	}

	/// <summary>
	/// Depth-first flattening that keeps container order; an element is tested as MUb before NUb,
	/// and elements of neither type are dropped.
	/// </summary>
	private static System.Collections.Generic.List<MUb> CollectItems(NUb container) {
		System.Collections.Generic.List<MUb> list = new System.Collections.Generic.List<MUb>();
		for (int i = 0; i < container.NUbiFd(); i++) {
			StreamList2 element = container[i];
			if (element is MUb) {
				list.Add(element as MUb);
			} else if (element is NUb) {
				list.AddRange(CollectItems(element as NUb));
			}
		}

		return list;
	}

	public override void Align(int width, int height, FilterKernelSpec alignment) {
		int x = 0;
		int y = 0;
		float ratioX = 1f;
		float ratioY = 1f;
		FilterKernelSpec mode = alignment;
		switch (mode) {
		case FilterKernelSpec.CenterToCenter:
			// Integer division centers the rectangle: a 200-wide image and width 100 give x = 100
			// - 50 = 50.
			x = Width() / 2 - width / 2;
			y = Height() / 2 - height / 2;
			SetBounds(new IntRect(x, y, width, height));
			break;
		case FilterKernelSpec.LeftBottomToLeftBottom:
			x = 0;
			y = Height() - height;
			SetBounds(new IntRect(x, y, width, height));
			break;
		case FilterKernelSpec.LeftTopToLeftTop:
			x = 0;
			y = 0;
			SetBounds(new IntRect(x, y, width, height));
			break;
		case FilterKernelSpec.RightBottomToRightBottom:
			x = Width() - width;
			y = Height() - height;
			SetBounds(new IntRect(x, y, width, height));
			break;
		case FilterKernelSpec.RightTopToRightTop:
			x = Width() - width;
			y = 0;
			SetBounds(new IntRect(x, y, width, height));
			break;
		default:
			// Any other value, None included, scales instead of moving: width 50 against Width 200
			// gives ratioX 0.25, and a zero Width yields infinity, not an exception.
			ratioX = (float)width / (float)Width();
			ratioY = (float)height / (float)Height();
			ApplyTransform(new FloatRectangle(x, y, width, height), ratioX, ratioY, 1f);
			break;
		}
	}

	public override void Align(int width, int height, LayoutContext context) {
		// A null context falls back to None and so takes the scaling branch.
		Align(width, height, context?.mrb() ?? FilterKernelSpec.None);
	}

	public override void ApplyRotateFlip(Orientation2 orientation) {
		switch (orientation) {
		case Orientation2.Rotate90FlipNone:
			Rotate(90f);
			break;
		case Orientation2.Rotate180FlipNone:
			Rotate(180f);
			break;
		case Orientation2.Rotate270FlipNone:
			Rotate(270f);
			break;
		// Flip cases move the left edge to minus the width, so width 120 gives left -120, and
		// mirror with a -1 ratio; in combined cases Rotate runs first so GetBounds reads the
		// rotated bounds.
		case Orientation2.RotateNoneFlipX: {
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			ApplyTransform((FloatRectangle)bounds, -1f, 1f, opacity);
			break;
		}

		case Orientation2.Rotate90FlipX: {
			Rotate(90f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			ApplyTransform((FloatRectangle)bounds, -1f, 1f, opacity);
			break;
		}

		case Orientation2.Rotate180FlipX: {
			Rotate(180f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			ApplyTransform((FloatRectangle)bounds, -1f, 1f, opacity);
			break;
		}

		case Orientation2.Rotate270FlipX: {
			Rotate(270f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			ApplyTransform((FloatRectangle)bounds, -1f, 1f, opacity);
			break;
		}

		case Orientation2.RotateNoneFlipY: {
			IntRect bounds = GetBounds();
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, 1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate90FlipY: {
			Rotate(90f);
			IntRect bounds = GetBounds();
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, 1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate180FlipY: {
			Rotate(180f);
			IntRect bounds = GetBounds();
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, 1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate270FlipY: {
			Rotate(270f);
			IntRect bounds = GetBounds();
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, 1f, -1f, opacity);
			break;
		}

		case Orientation2.RotateNoneFlipXY: {
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, -1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate90FlipXY: {
			Rotate(90f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, -1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate180FlipXY: {
			Rotate(180f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, -1f, -1f, opacity);
			break;
		}

		case Orientation2.Rotate270FlipXY: {
			Rotate(270f);
			IntRect bounds = GetBounds();
			bounds.SetLeft(0 - bounds.GetWidth());
			bounds.SetTop(0 - bounds.GetHeight());
			ApplyTransform((FloatRectangle)bounds, -1f, -1f, opacity);
			break;
		}

		case Orientation2.RotateNoneFlipNone:
			break;
		// Values outside the enumerated set throw, while RotateNoneFlipNone leaves the image
		// unchanged.
		default:
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596798551), orientation, null);
		}
	}

	public override void SetBounds(IntRect bounds) {
		ThrowIfDisposed();
		ApplyTransform((FloatRectangle)bounds, 1f, 1f, opacity);
	}

	public override void Rotate(float angle) {
	}

	protected void ApplyTransform(FloatRectangle bounds, float ratioX, float ratioY, float alpha) {
	}

	protected static void RestoreFields(RenderOptions options, object[] values) {
		// Expects exactly color, width and height; a wrong count or any failed conversion returns
		// before anything is written, so options change all together or not at all.
		if (values == null || values.Length != 3) {
			return;
		}

		Color2 color;
		try {
			color = (Color2)values[0];
		} catch {
			return;
		}

		int width;
		try {
			// Convert.ToInt32 also accepts strings and doubles, rounding 480.6 to 481, and turns
			// null into 0.
			width = System.Convert.ToInt32(values[1]);
		} catch (System.Exception) {
			return;
		}

		int height;
		try {
			height = System.Convert.ToInt32(values[2]);
		} catch (System.Exception) {
			return;
		}

		options.PrimaryFilter = color;
		options.SetWidth(width);
		options.SetHeight(height);
	}

	protected override void Reset() {
		base.Reset();
	}
}
