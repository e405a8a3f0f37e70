/*
 * Holds the drawing state that a record replayer reads and changes: mapping mode, window and
 * viewport rectangles, world, page and device matrices, the current pen, brush, font and clip,
 * colours and modes, and an object table addressed by index. Changing the mapping mode, or any
 * window or viewport origin or extent, rebuilds a matrix from those values and stores it as the
 * world transform. SaveState pushes copies of most fields onto a stack, and RestoreState pops back
 * to an absolute or relative level. Records add objects to the first free slot, then select, look
 * up or delete them by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class DrawOptions
{
	/// <summary>
	/// Every field keeps its initializer and source stays null, so GetPixelWidth and GetPixelHeight
	/// return 0 and placeable keeps the value passed in.
	/// </summary>
	public DrawOptions(bool placeable)
	{
		this.placeable = placeable;
	}

	/// <summary>
	/// Sets the same defaults as the field initializers, then replaces placeable with whether the
	/// source reports MetafileType.WmfPlaceable; source must be non-null because mao() is called on
	/// it straight away.
	/// </summary>
	public DrawOptions(MetafileSource source)
	{
		this.mappingMode = MetafileRecordType.d;
		this.visibleRegion = new Region();
		this.placeable = true;
		this.worldTransform = new Matrix();
		this.deviceTransform = new Matrix();
		this.pageTransform = new Matrix();
		this.objects = new object[0];
		this.textColor = Color.Black;
		this.stretchMode = RecordOwner.v;
		this.backColor = Color.White;
		this.currentPosition = new Point(0, 0);
		this.rasterOperation = Payload.R2_COPYPEN;
		this.arcDirection = ArcDirection.c;
		this.savedStates = new Stack<SavedState2>();

		pathRegion = new Region();
		mappingTransform = new Matrix();
		// The rectangle is centred on the origin: X and Y each run from -4194304 to -4194304 +
		// 8388608 = 4194304.
		boundsLimit = new Rectangle(-4194304, -4194304, 8388608, 8388608);
		this.source = source;
		this.placeable = (this.source.mao().DOiFd() == MetafileType.WmfPlaceable);
	}

	internal MetafileRecordType MappingMode()
	{
		return this.mappingMode;
	}

	/// <summary>
	/// The order matters: the viewport is adjusted first, because the rebuilt matrix reads the
	/// viewport size that AdjustViewportAspect may just have changed.
	/// </summary>
	internal void MappingMode(MetafileRecordType mode)
	{
		this.mappingMode = mode;
		this.AdjustViewportAspect();
		this.UpdateMappingTransform();
	}

	internal Rectangle GetWindowBounds()
	{
		return this.windowBounds;
	}

	/// <summary>
	/// Unlike the origin and extent setters, this does not rebuild the mapping matrix; RestoreState
	/// calls it after restoring the world transform, which a rebuild here would overwrite.
	/// </summary>
	internal void SetWindowBounds(Rectangle bounds)
	{
		this.windowBounds = bounds;
	}

	public void SetWindowOrigin(Point origin)
	{
		// windowBounds is a struct field, so setting Location changes it in place; the world
		// transform is then rebuilt from the new window.
		this.windowBounds.Location = origin;
		this.UpdateMappingTransform();
	}

	public void SetWindowExtent(Size extent)
	{
		this.windowBounds.Size = extent;
		this.AdjustViewportAspect();
		this.UpdateMappingTransform();
	}

	internal Rectangle GetViewportBounds()
	{
		return this.viewportBounds;
	}

	internal void SetViewportBounds(Rectangle bounds)
	{
		// Like SetWindowBounds, this stores the rectangle without rebuilding the world transform.
		this.viewportBounds = bounds;
	}

	public void SetViewportOrigin(Point origin)
	{
		this.viewportBounds.Location = origin;
		this.UpdateMappingTransform();
	}

	public void SetViewportExtent(Size extent)
	{
		this.viewportBounds.Size = extent;
		this.AdjustViewportAspect();
		this.UpdateMappingTransform();
	}

	internal Matrix GetWorldTransform()
	{
		// Returns a copy, so callers can change the result without touching this state; the setter
		// keeps the passed instance itself.
		return this.worldTransform.Clone();
	}

	internal void SetWorldTransform(Matrix transform)
	{
		this.worldTransform = transform;
	}

	internal Matrix GetDeviceTransform()
	{
		return this.deviceTransform.Clone();
	}

	internal void SetDeviceTransform(Matrix transform)
	{
		this.deviceTransform = transform;
	}

	internal Matrix GetPageTransform()
	{
		return this.pageTransform.Clone();
	}

	internal void SetPageTransform(Matrix transform)
	{
		this.pageTransform = transform;
	}

	internal Matrix GetMappingTransform()
	{
		// Returns the stored instance, not a copy. UpdateMappingTransform stores its result
		// through SetWorldTransform, so this field changes only through SetMappingTransform.
		return this.mappingTransform;
	}

	internal void SetMappingTransform(Matrix transform)
	{
		this.mappingTransform = transform;
	}

	internal Region GetPathRegion()
	{
		return this.pathRegion;
	}

	internal void SetPathRegion(Region region)
	{
		this.pathRegion = region;
	}

	/// <summary>
	/// Returns the array itself. Its length, set through SetObjectTable, fixes how many objects can
	/// exist at once, and every index-based method below checks against it.
	/// </summary>
	internal object[] GetObjectTable()
	{
		return this.objects;
	}

	internal void SetObjectTable(object[] table)
	{
		this.objects = table;
	}

	internal Brush GetBrush()
	{
		return this.brush;
	}

	internal void SetBrush(Brush brush)
	{
		this.brush = brush;
	}

	internal Pen GetPen()
	{
		return this.pen;
	}

	internal void SetPen(Pen pen)
	{
		this.pen = pen;
	}

	internal Region GetClipRegion()
	{
		return this.clipRegion;
	}

	internal void SetClipRegion(Region region)
	{
		this.clipRegion = region;
	}

	internal ObjectHeader GetFont()
	{
		return this.font;
	}

	internal void SetFont(ObjectHeader font)
	{
		this.font = font;
	}

	internal ImageObject GetSelectedObject()
	{
		return this.selectedObject;
	}

	internal void SetSelectedObject(ImageObject selected)
	{
		this.selectedObject = selected;
	}

	internal Color GetTextColor()
	{
		return this.textColor;
	}

	internal void SetTextColor(Color color)
	{
		this.textColor = color;
	}

	internal RecordOwner GetStretchMode()
	{
		return this.stretchMode;
	}

	internal void SetStretchMode(RecordOwner mode)
	{
		this.stretchMode = mode;
	}

	internal Color GetBackColor()
	{
		return this.backColor;
	}

	internal void SetBackColor(Color color)
	{
		this.backColor = color;
	}

	internal ushort GetBackgroundMode()
	{
		return this.backgroundMode;
	}

	internal void SetBackgroundMode(ushort mode)
	{
		this.backgroundMode = mode;
	}

	internal FillMode GetFillMode()
	{
		return this.fillMode;
	}

	internal void SetFillMode(FillMode mode)
	{
		this.fillMode = mode;
	}

	public Point GetCurrentPosition()
	{
		return this.currentPosition;
	}

	public void SetCurrentPosition(Point position)
	{
		this.currentPosition = position;
	}

	internal Payload GetRasterOperation()
	{
		return this.rasterOperation;
	}

	internal void SetRasterOperation(Payload operation)
	{
		this.rasterOperation = operation;
	}

	internal Bitmap GetBitmap()
	{
		return this.bitmap;
	}

	internal void SetBitmap(Bitmap bitmap)
	{
		this.bitmap = bitmap;
	}

	internal Bitmap GetPatternBitmap()
	{
		return this.patternBitmap;
	}

	internal void SetPatternBitmap(Bitmap bitmap)
	{
		this.patternBitmap = bitmap;
	}

	internal bool IsTransparent()
	{
		return this.transparent;
	}

	internal void SetTransparent(bool value)
	{
		this.transparent = value;
	}

	internal Region GetVisibleRegion()
	{
		return this.visibleRegion;
	}

	internal void SetVisibleRegion(Region region)
	{
		this.visibleRegion = region;
	}

	internal ushort GetExtentX()
	{
		return this.extentX;
	}

	internal void SetExtentX(ushort value)
	{
		this.extentX = value;
	}

	internal ushort GetExtentY()
	{
		return this.extentY;
	}

	internal void SetExtentY(ushort value)
	{
		this.extentY = value;
	}

	internal ArcDirection GetArcDirection()
	{
		return this.arcDirection;
	}

	internal void SetArcDirection(ArcDirection direction)
	{
		this.arcDirection = direction;
	}

	internal short GetTextAlignment()
	{
		return this.textAlignment;
	}

	internal void SetTextAlignment(short alignment)
	{
		this.textAlignment = alignment;
	}

	internal HeaderKind GetTransferMode()
	{
		return this.transferMode;
	}

	internal void SetTransferMode(HeaderKind mode)
	{
		this.transferMode = mode;
	}

	internal bool IsLocked()
	{
		return this.locked;
	}

	internal void SetLocked(bool value)
	{
		this.locked = value;
	}

	/// <summary>
	/// Zero when the object was built without a source.
	/// </summary>
	public int GetPixelWidth()
	{
		if (this.source != null)
		{
			return this.source.mao().qOiFc();
		}
		return 0;
	}

	public int GetPixelHeight()
	{
		if (this.source != null)
		{
			return this.source.mao().qOiFt();
		}
		return 0;
	}

	public bool IsPlaceable()
	{
		return this.placeable;
	}

	public Rectangle GetBoundsLimit()
	{
		return this.boundsLimit;
	}

	public void SetBoundsLimit(Rectangle bounds)
	{
		this.boundsLimit = bounds;
	}

	/// <summary>
	/// Matrices, brush, pen and visible region are cloned, so later changes don't reach the
	/// snapshot; font and selected object are stored as references. A null brush, pen or visible
	/// region is skipped. The clip region, path region, mapping matrix, bitmaps, transparency,
	/// scale factors and object table are not saved, so they survive RestoreState.
	/// </summary>
	internal void SaveState()
	{
		SavedState2 state = new SavedState2();
		state.d(this.MappingMode());
		state.d(this.GetWindowBounds());
		state.v(this.GetViewportBounds());
		if (this.GetWorldTransform() != null)
		{
			state.d(this.GetWorldTransform().Clone());
		}
		if (this.GetDeviceTransform() != null)
		{
			state.v(this.GetDeviceTransform().Clone());
		}
		if (this.GetPageTransform() != null)
		{
			state.t(this.GetPageTransform().Clone());
		}
		if (this.GetBrush() != null)
		{
			state.d((Brush)this.GetBrush().Clone());
		}
		if (this.GetPen() != null)
		{
			state.d((Pen)this.GetPen().Clone());
		}
		state.d(this.GetFont());
		state.d(this.GetSelectedObject());
		state.d(this.GetTextColor());
		state.d(this.GetStretchMode());
		state.v(this.GetBackColor());
		state.d(this.GetBackgroundMode());
		state.d(this.GetFillMode());
		state.d(this.GetCurrentPosition());
		state.d(this.GetRasterOperation());
		if (this.GetVisibleRegion() != null)
		{
			state.d(this.GetVisibleRegion().Clone());
		}
		state.c(this.GetBoundsLimit());
		state.v(this.GetExtentX());
		state.c(this.GetExtentY());
		state.d(this.GetArcDirection());
		state.d(this.GetTextAlignment());
		state.d(this.GetTransferMode());
		state.d(this.IsLocked());
		this.savedStates.Push(state);
	}

	/// <summary>
	/// A non-negative level is absolute: pop until Count equals level and restore the last popped.
	/// For example, three saves and level 1 pop the third and second and restore the second. A
	/// negative level is relative: -1 restores the latest save and -2 the one before, stopping
	/// early if the stack empties. When nothing is popped, because level is at or above Count or
	/// the stack is empty, the state is left unchanged.
	/// </summary>
	internal void RestoreState(short level)
	{
		SavedState2 state = null;
		if (level >= 0)
		{
			if (this.savedStates.Count > (int)level)
			{
				while (this.savedStates.Count > (int)level)
				{
					state = this.savedStates.Pop();
				}
			}
		}
		else if (level < 0)
		{
			while (level < 0 && this.savedStates.Count > 0)
			{
				state = this.savedStates.Pop();
				level++;
			}
		}
		// Fields are assigned straight from the snapshot without rebuilding the mapping matrix, so
		// the saved world transform is what stays in effect.
		if (state != null)
		{
			this.mappingMode = state.d();
			this.worldTransform = state.nny();
			this.SetWindowBounds(state.nnx());
			this.SetViewportBounds(state.v());
			this.deviceTransform = state.noo();
			this.pageTransform = state.t();
			this.brush = state.nnz();
			this.pen = state.noa();
			this.font = state.nob();
			this.selectedObject = state.noc();
			this.textColor = state.nod();
			this.stretchMode = state.noe();
			this.backColor = state.nop();
			this.backgroundMode = state.nof();
			this.fillMode = state.nog();
			this.currentPosition = state.noh();
			this.rasterOperation = state.noi();
			this.visibleRegion = state.noj();
			this.SetBoundsLimit(state.nor());
			this.extentX = state.noq();
			this.extentY = state.nos();
			this.arcDirection = state.nok();
			this.textAlignment = state.nol();
			this.SetTransferMode(state.nom());
			this.SetLocked(state.non());
		}
	}

	/// <summary>
	/// Fills the lowest null slot. When no slot is free, including with the zero-length default
	/// table, the item is dropped without error.
	/// </summary>
	internal void AddObject(object item)
	{
		for (int i = 0; i < this.objects.Length; i++)
		{
			if (this.objects[i] == null)
			{
				this.objects[i] = item;
				break;
			}
		}
	}

	/// <summary>
	/// index is unsigned, so only the upper bound needs a check. A BrushObject is unwrapped through
	/// jzb, while an empty slot or any other type yields null.
	/// </summary>
	internal Brush GetBrushObject(ushort index)
	{
		Brush result = null;
		if ((int)index >= this.objects.Length)
		{
			throw new IndexOutOfRangeException("Brush index cannot be greater the the max number of brushes");
		}
		object obj = this.objects[(int)index];
		if (obj is BrushObject)
		{
			result = (obj as BrushObject).jzb();
		}
		else if (obj is Brush)
		{
			result = (Brush)obj;
		}
		return result;
	}

	/// <summary>
	/// Only a TableHeader yields a region; an empty or other slot returns null, and
	/// RegionFillRenderer then draws nothing.
	/// </summary>
	internal Region GetRegionObject(ushort index)
	{
		Region result = null;
		if ((int)index >= this.objects.Length)
		{
			throw new IndexOutOfRangeException("Region index cannot be greater the the max number of regions");
		}
		object obj = this.objects[(int)index];
		if (obj is TableHeader)
		{
			result = (obj as TableHeader).iqx();
		}
		return result;
	}

	/// <summary>
	/// Routes by the slot's type: Brush and BrushObject set the brush, RecordInfo the pen,
	/// ObjectHeader the font, and TableHeader the clip region. An empty slot or an unmatched type
	/// leaves the state unchanged.
	/// </summary>
	internal void SelectObject(ushort index)
	{
		if ((int)index >= this.objects.Length)
		{
			throw new IndexOutOfRangeException("Logical Object index in SelectObject must not be greater than the maximum number of stored logical objects");
		}
		object obj = this.objects[(int)index];
		if (obj is BrushObject)
		{
			this.SetBrush((obj as BrushObject).jzb());
			return;
		}
		if (obj is Brush)
		{
			this.SetBrush((Brush)obj);
			return;
		}
		if (obj is RecordInfo)
		{
			this.SetPen((obj as RecordInfo).igo());
			return;
		}
		if (obj is ObjectHeader)
		{
			this.SetFont(obj as ObjectHeader);
			return;
		}
		if (obj is TableHeader)
		{
			this.SetClipRegion((obj as TableHeader).iqx());
		}
	}

	/// <summary>
	/// Only clears the slot so AddObject can reuse it; the object is not disposed, and a pen or
	/// brush already selected from it stays current.
	/// </summary>
	internal void DeleteObject(ushort index)
	{
		if ((int)index >= this.objects.Length)
		{
			throw new IndexOutOfRangeException("Index for object to delete must not be  greater than the maximum number of stored logical objects ");
		}
		this.objects[(int)index] = null;
	}

	/// <summary>
	/// An empty slot also fails the ElementRecord test, so it throws ArgumentException instead of
	/// clearing the selection.
	/// </summary>
	internal void SelectPathObject(ushort index)
	{
		if ((int)index >= this.objects.Length)
		{
			throw new IndexOutOfRangeException("Logical Object index in SelectObject must not be greater than the maximum number of stored logical objects");
		}
		object obj = this.objects[(int)index];
		if (!(obj is ElementRecord))
		{
			throw new ArgumentException(ResourceCache.Lookup(596889325));
		}
		this.SetSelectedObject(ImageObject.d(obj as ElementRecord));
	}

	/// <summary>
	/// With Append order, a point goes through the world transform first, then page, then device.
	/// The getters return clones, so the stored matrices are left untouched.
	/// </summary>
	internal Matrix GetCombinedTransform()
	{
		Matrix matrix = new Matrix();
		matrix.Multiply(this.GetWorldTransform(), MatrixOrder.Append);
		matrix.Multiply(this.GetPageTransform(), MatrixOrder.Append);
		matrix.Multiply(this.GetDeviceTransform(), MatrixOrder.Append);
		return matrix;
	}

	/// <summary>
	/// Mode d is 1:1, while b and m use the viewport-to-window ratio. Modes v, c, t, n and B divide
	/// the scale factors by a per-mode constant, with t, n and B also multiplying by 25.4
	/// millimetres per inch, and they negate Y, which flips that axis. Any other mode yields the
	/// identity matrix with no translation.
	/// </summary>
	internal Matrix ComputeMappingTransform()
	{
		float translateX = 0f;
		float translateY = 0f;
		float millimetersPerInch = 25.4f;
		float factorX;
		float factorY;
		switch (this.MappingMode())
		{
		case MetafileRecordType.d:
			factorX = (factorY = 1f);
			break;
		case MetafileRecordType.v:
			factorX = this.scaleFactorX / 10f;
			factorY = -this.scaleFactorY / 10f;
			break;
		case MetafileRecordType.c:
			factorX = this.scaleFactorX / 100f;
			factorY = -this.scaleFactorY / 100f;
			break;
		case MetafileRecordType.t:
			// Example: scaleFactorX 4 gives 4 × 25.4 / 100 = 1.016.
			factorX = this.scaleFactorX * millimetersPerInch / 100f;
			factorY = -this.scaleFactorY * millimetersPerInch / 100f;
			break;
		case MetafileRecordType.n:
			factorX = this.scaleFactorX * millimetersPerInch / 1000f;
			factorY = -this.scaleFactorY * millimetersPerInch / 1000f;
			break;
		case MetafileRecordType.B:
			factorX = this.scaleFactorX * millimetersPerInch / 1440f;
			factorY = -this.scaleFactorY * millimetersPerInch / 1440f;
			break;
		case MetafileRecordType.b:
		case MetafileRecordType.m:
		{
			Rectangle viewport = this.GetViewportBounds();
			Rectangle window = this.GetWindowBounds();
			// Rectangle.IsEmpty is true only when location and size are all zero, so the 1:1
			// fallback applies only to an all-zero rectangle.
			if (!viewport.IsEmpty && !window.IsEmpty)
			{
				// Example: a 200×100 viewport over a 1000×1000 window gives factors 0.2 and 0.1.
				factorX = (float)viewport.Width / window.Width;
				factorY = (float)viewport.Height / window.Height;
			}
			else
			{
				factorX = 1f;
				factorY = 1f;
			}
			break;
		}
		default:
			return new Matrix();
		}
		Rectangle windowBounds = this.GetWindowBounds();
		// The offset makes the window origin land on the viewport origin: with window X 10, factor
		// 2 and viewport X 5, translateX is -20 + 5 = -15, and 10 × 2 - 15 = 5.
		translateX = -windowBounds.X * factorX + this.GetViewportBounds().X;
		windowBounds = this.GetWindowBounds();
		translateY = -windowBounds.Y * factorY + this.GetViewportBounds().Y;
		Matrix matrix = new Matrix();
		matrix.Translate(translateX, translateY);
		// Scale is prepended by default, so points are scaled first and then translated, which
		// matches the offset formula above.
		matrix.Scale(factorX, factorY);
		return matrix;
	}

	/// <summary>
	/// The origin, extent and mapping-mode setters call this; the result replaces whatever world
	/// transform was set before.
	/// </summary>
	internal void UpdateMappingTransform()
	{
		this.SetWorldTransform(this.ComputeMappingTransform());
	}

	/// <summary>
	/// Applies only to mode b; mode m is left as it is. It shrinks both viewport extents to the
	/// smaller absolute ratio, keeping each axis's sign and the viewport origin. Example: a 100×50
	/// window and a 400×100 viewport give ratios 4 and 2, scale 2, and a 200×100 viewport.
	/// </summary>
	internal void AdjustViewportAspect()
	{
		if (this.MappingMode() != MetafileRecordType.b || this.GetWindowBounds().Width == 0 || this.GetWindowBounds().Height == 0)
		{
			return;
		}
		float ratioX = (float)this.GetViewportBounds().Width / (float)this.GetWindowBounds().Width;
		float ratioY = (float)this.GetViewportBounds().Height / (float)this.GetWindowBounds().Height;
		double scale = Math.Min(Math.Abs(ratioX), Math.Abs(ratioY));
		Rectangle viewport = this.GetViewportBounds();
		viewport.Size = new Size((int)Math.Round((double)this.GetWindowBounds().Width * scale * (double)Math.Sign(ratioX)), (int)Math.Round((double)this.GetWindowBounds().Height * scale * (double)Math.Sign(ratioY)));
		this.SetViewportBounds(viewport);
	}

	public float GetScaleX()
	{
		return this.scaleFactorX;
	}

	public void SetScaleX(float value)
	{
		this.scaleFactorX = value;
	}

	public float GetScaleY()
	{
		return this.scaleFactorY;
	}

	public void SetScaleY(float value)
	{
		this.scaleFactorY = value;
	}

	public FontSource GetDeviceContext()
	{
		return this.deviceContext;
	}

	internal void SetDeviceContext(FontSource context)
	{
		this.deviceContext = context;
	}

	/// <summary>
	/// Read by modes v, c, t, n and B. They start at 0, so those modes scale everything to zero
	/// until SetScaleX and SetScaleY are called.
	/// </summary>
	private float scaleFactorX;

	private float scaleFactorY;

	private MetafileSource source;

	/// <summary>
	/// The default mode d maps one unit to one unit.
	/// </summary>
	private MetafileRecordType mappingMode = MetafileRecordType.d;

	private Rectangle windowBounds;

	private Rectangle viewportBounds;

	private Region visibleRegion = new Region();

	private bool placeable = true;

	private Matrix worldTransform = new Matrix();

	private Matrix deviceTransform = new Matrix();

	private Matrix pageTransform = new Matrix();

	/// <summary>
	/// Zero-length until SetObjectTable supplies a sized table.
	/// </summary>
	private object[] objects = new object[0];

	private Brush brush;

	private Pen pen;

	private Color textColor = Color.Black;

	private ObjectHeader font;

	private ImageObject selectedObject;

	private RecordOwner stretchMode = RecordOwner.v;

	private Color backColor = Color.White;

	private ushort backgroundMode;

	private FillMode fillMode;

	private Point currentPosition = new Point(0, 0);

	private Payload rasterOperation = Payload.R2_COPYPEN;

	private Bitmap bitmap;

	private Bitmap patternBitmap;

	private ushort extentX;

	private ushort extentY;

	private ArcDirection arcDirection = ArcDirection.c;

	private short textAlignment;

	private Region clipRegion;

	private HeaderKind transferMode;

	private bool locked;

	private bool transparent;

	/// <summary>
	/// Snapshots from SaveState, newest on top.
	/// </summary>
	private Stack<SavedState2> savedStates = new Stack<SavedState2>();

	private Region pathRegion = new Region();

	private Matrix mappingTransform = new Matrix();

	private FontSource deviceContext;

	private Rectangle boundsLimit = new Rectangle(-4194304, -4194304, 8388608, 8388608);
}
