/*
 * Keeps the drawing state used while a metafile is played: mapping mode, window and viewport
 * rectangles, several transforms, the current brush, pen, font, palette and colours, clip regions,
 * and a table of created graphic objects. Changing the mapping mode, window extent or viewport
 * extent first refits the viewport aspect and then rebuilds page_transform from the
 * window-to-viewport mapping, while the origin setters only rebuild it. SaveState pushes a
 * snapshot holding cloned brush, pen, transforms and clip, and RestoreState pops back to a chosen
 * depth and copies that snapshot into the fields. Objects are selected, fetched and deleted by
 * their slot in the object table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;

internal sealed class MetafileDeviceContext
{
	/// <summary>
	/// Leaves metafile_image null, so GetMetafileWidth and GetMetafileHeight return 0, and every
	/// other field keeps its initializer value.
	/// </summary>
	public MetafileDeviceContext(bool metaplaceable)
	{
		this.meta_placeable = metaplaceable;
	}

	public MetafileDeviceContext(MetafileSource image)
	{
		this.page_unit = vUZ.d;
		this.clip = new System.Drawing.Region();
		this.meta_placeable = true;
		this.world_transform = new System.Drawing.Drawing2D.Matrix();
		this.page_transform = new System.Drawing.Drawing2D.Matrix();
		this.pen_world_transform = new System.Drawing.Drawing2D.Matrix();
		this.objects = new object[0];
		this.pen_color = System.Drawing.Color.Black;
		this.pen_style = BackgroundMode.v;
		this.fill_color = System.Drawing.Color.White;
		this.text_align = new System.Drawing.Point(0, 0);
		this.clip_mode = RasterOperation2.R2_COPYPEN;
		this.map_mode = SampleKind.Third;
		this.state_stack = new Stack<DeviceContextState>();
		this.window_clip = new System.Drawing.Region();
		this.window_transform = new System.Drawing.Drawing2D.Matrix();
		// Same bounds as the field initializer.
		this.default_bounds = new System.Drawing.Rectangle(-4194304, -4194304, 8388608, 8388608);

		this.metafile_image = image;
		// The placeable flag comes from the type the source reports, overriding the true set
		// above.
		this.meta_placeable = this.metafile_image.kvo().kOiFd() == MetafileType.WmfPlaceable;
	}

	internal vUZ GetMappingMode()
	{
		return this.page_unit;
	}

	/// <summary>
	/// The aspect fit runs before the transform rebuild so that the mapping uses the adjusted
	/// viewport.
	/// </summary>
	internal void SetMappingMode(vUZ value)
	{
		page_unit = value;
		FitViewportAspect();
		UpdateMappingTransform();
	}

	internal System.Drawing.Rectangle GetWindow()
	{
		return this.frame_rectangle;
	}

	/// <summary>
	/// Unlike the origin and extent setters, this does not rebuild page_transform; callers that
	/// need the mapping updated call UpdateMappingTransform afterwards. SetViewport behaves the
	/// same way.
	/// </summary>
	internal void SetWindow(System.Drawing.Rectangle value)
	{
		frame_rectangle = value;
	}

	/// <summary>
	/// Only the location moves, so no aspect refit is needed, only a transform rebuild.
	/// </summary>
	public void SetWindowOrigin(System.Drawing.Point value)
	{
		frame_rectangle.Location = value;
		UpdateMappingTransform();
	}

	public void SetWindowExtent(System.Drawing.Size value)
	{
		frame_rectangle.Size = value;
		FitViewportAspect();
		UpdateMappingTransform();
	}

	internal System.Drawing.Rectangle GetViewport()
	{
		return this.bounds_rectangle;
	}

	internal void SetViewport(System.Drawing.Rectangle value)
	{
		bounds_rectangle = value;
	}

	public void SetViewportOrigin(System.Drawing.Point value)
	{
		bounds_rectangle.Location = value;
		UpdateMappingTransform();
	}

	public void SetViewportExtent(System.Drawing.Size value)
	{
		bounds_rectangle.Size = value;
		FitViewportAspect();
		UpdateMappingTransform();
	}

	/// <summary>
	/// Returns a clone, so callers cannot change the stored matrix through it; the view and world
	/// getters do the same.
	/// </summary>
	internal Matrix GetBaseTransform()
	{
		return this.page_transform.Clone();
	}

	internal void SetBaseTransform(Matrix value)
	{
		page_transform = value;
	}

	internal Matrix GetViewTransform()
	{
		return this.world_transform.Clone();
	}

	internal void SetViewTransform(Matrix value)
	{
		world_transform = value;
	}

	internal Matrix GetWorldTransform()
	{
		return this.pen_world_transform.Clone();
	}

	internal void SetWorldTransform(Matrix value)
	{
		pen_world_transform = value;
	}

	/// <summary>
	/// Unlike the other transform getters, this returns the stored matrix itself, so changes to it
	/// alter the context.
	/// </summary>
	internal Matrix GetLastTransform()
	{
		return this.window_transform;
	}

	internal void SetLastTransform(Matrix value)
	{
		window_transform = value;
	}

	internal Region GetPathClip()
	{
		return this.window_clip;
	}

	internal void SetPathClip(Region value)
	{
		window_clip = value;
	}

	internal object[] GetGraphicObjects()
	{
		return this.objects;
	}

	internal void SetGraphicObjects(object[] value)
	{
		objects = value;
	}

	internal Brush GetBrush()
	{
		return this.brush;
	}

	internal void SetBrush(Brush value)
	{
		brush = value;
	}

	internal Pen GetPen()
	{
		return this.pen;
	}

	internal void SetPen(Pen value)
	{
		pen = value;
	}

	internal Region GetClipRegion()
	{
		return this.region;
	}

	internal void SetClipRegion(Region value)
	{
		region = value;
	}

	internal FontObject GetFont()
	{
		return this.bitmap_pattern;
	}

	internal void SetFont(FontObject value)
	{
		bitmap_pattern = value;
	}

	internal PaletteObject GetPaletteRef()
	{
		return this.palette;
	}

	internal void SetPaletteRef(PaletteObject value)
	{
		palette = value;
	}

	internal Color GetTextColor()
	{
		return this.pen_color;
	}

	internal void SetTextColor(Color value)
	{
		pen_color = value;
	}

	internal BackgroundMode GetBackgroundMode()
	{
		return this.pen_style;
	}

	internal void SetBackgroundMode(BackgroundMode value)
	{
		pen_style = value;
	}

	internal Color GetBackColor()
	{
		return this.fill_color;
	}

	internal void SetBackColor(Color value)
	{
		fill_color = value;
	}

	internal ushort GetTextAlignment()
	{
		return this.bk_mode;
	}

	internal void SetTextAlignment(ushort value)
	{
		bk_mode = value;
	}

	internal System.Drawing.Drawing2D.FillMode GetFillMode()
	{
		return this.poly_fillmode;
	}

	internal void SetFillMode(System.Drawing.Drawing2D.FillMode value)
	{
		poly_fillmode = value;
	}

	public System.Drawing.Point GetCurrentPosition()
	{
		return this.text_align;
	}

	public void SetCurrentPosition(System.Drawing.Point value)
	{
		text_align = value;
	}

	internal RasterOperation2 GetRasterOperation()
	{
		return this.clip_mode;
	}

	internal void SetRasterOperation(RasterOperation2 value)
	{
		clip_mode = value;
	}

	internal System.Drawing.Bitmap GetSourceBitmap()
	{
		return this.image;
	}

	internal void SetSourceBitmap(System.Drawing.Bitmap value)
	{
		image = value;
	}

	internal System.Drawing.Bitmap GetTargetBitmap()
	{
		return this.text_stencil;
	}

	internal void SetTargetBitmap(System.Drawing.Bitmap value)
	{
		text_stencil = value;
	}

	internal bool IsInPath()
	{
		return this.is_region_defined;
	}

	internal void SetInPath(bool value)
	{
		is_region_defined = value;
	}

	internal Region GetMetaClip()
	{
		return this.clip;
	}

	internal void SetMetaClip(Region value)
	{
		clip = value;
	}

	internal ushort GetPositionX()
	{
		return this.text_background;
	}

	internal void SetPositionX(ushort value)
	{
		text_background = value;
	}

	internal ushort GetPositionY()
	{
		return this.text_justification;
	}

	internal void SetPositionY(ushort value)
	{
		text_justification = value;
	}

	internal SampleKind GetPathMode()
	{
		return this.map_mode;
	}

	internal void SetPathMode(SampleKind value)
	{
		map_mode = value;
	}

	internal short GetTextDirection()
	{
		return this.last_save_index;
	}

	internal void SetTextDirection(short value)
	{
		last_save_index = value;
	}

	internal ColorSpaceObject GetColorSpace()
	{
		return this.base_file;
	}

	internal void SetColorSpace(ColorSpaceObject value)
	{
		base_file = value;
	}

	internal bool IsLocked()
	{
		return this.patterns_ready;
	}

	internal void SetLocked(bool value)
	{
		patterns_ready = value;
	}

	public int GetMetafileWidth()
	{
		if (metafile_image == null)
		{
			return 0;
		}
		return metafile_image.kvo().xOiFc();
	}

	public int GetMetafileHeight()
	{
		if (metafile_image == null)
		{
			return 0;
		}
		return metafile_image.kvo().xOiFt();
	}

	public bool IsPlaceable()
	{
		return meta_placeable;
	}

	public System.Drawing.Rectangle GetClipBounds()
	{
		return this.default_bounds;
	}

	public void SetClipBounds(System.Drawing.Rectangle value)
	{
		this.default_bounds = value;
	}

	/// <summary>
	/// Values that later drawing could change in place are cloned before they reach the snapshot,
	/// so the saved copy stays as it was. A null brush, pen, transform or clip skips its snapshot
	/// call. Font, palette and colour space are passed as references.
	/// </summary>
	internal void SaveState()
	{
		DeviceContextState state = new DeviceContextState();
		state.d(this.GetMappingMode());
		state.d(this.GetWindow());
		state.v(this.GetViewport());
		if (this.GetBaseTransform() != null)
		{
			state.d(this.GetBaseTransform().Clone());
		}
		if (this.GetViewTransform() != null)
		{
			state.v(this.GetViewTransform().Clone());
		}
		if (this.GetWorldTransform() != null)
		{
			state.t(this.GetWorldTransform().Clone());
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
		state.d(this.GetPaletteRef());
		state.d(this.GetTextColor());
		state.d(this.GetBackgroundMode());
		state.v(this.GetBackColor());
		state.d(this.GetTextAlignment());
		state.d(this.GetFillMode());
		state.d(this.GetCurrentPosition());
		state.d(this.GetRasterOperation());
		if (this.GetMetaClip() != null)
		{
			state.d(this.GetMetaClip().Clone());
		}
		state.c(this.GetClipBounds());
		state.v(this.GetPositionX());
		state.c(this.GetPositionY());
		state.d(this.GetPathMode());
		state.d(this.GetTextDirection());
		state.d(this.GetColorSpace());
		state.d(this.IsLocked());
		this.state_stack.Push(state);
	}


	/// <summary>
	/// With a non-negative index, the stack is popped until it holds index entries, and the last
	/// snapshot popped is applied. With saved states s0 to s4 and index 2, s4, s3 and s2 are popped
	/// and s2 is restored. An index at or above the count does nothing. A negative index pops that
	/// many entries from the top, so -1 restores the most recent save.
	/// </summary>
	internal void RestoreState(short index)
	{
		DeviceContextState state = null;

		if (index >= 0)
		{
			if (this.state_stack.Count > index)
			{
				while (this.state_stack.Count > index)
				{
					state = this.state_stack.Pop();
				}
			}
			else
			{
				return;
			}
		}
		else if (index < 0)
		{
			// A negative index asking for more entries than the stack holds restores nothing.
			if (-index > this.state_stack.Count)
			{
				return;
			}
			for (; index < 0; index++)
			{
				state = this.state_stack.Pop();
			}
		}

		if (state != null)
		{
			// The saved page_transform is applied directly, without recomputing it. The clip
			// region, path clip, in-path flag and bitmaps are not in the snapshot, so they keep
			// their current values.
			page_unit = state.d();
			page_transform = state.ney();
			this.SetWindow(state.nex());
			this.SetViewport(state.v());
			world_transform = state.nfo();
			pen_world_transform = state.t();
			brush = state.nez();
			pen = state.nfa();
			bitmap_pattern = state.nfb();
			palette = state.nfc();
			pen_color = state.nfd();
			pen_style = state.nfe();
			fill_color = state.nfp();
			bk_mode = state.nff();
			poly_fillmode = state.nfg();
			text_align = state.nfh();
			clip_mode = state.nfi();
			clip = state.nfj();
			this.SetClipBounds(state.nfr());
			text_background = state.nfq();
			text_justification = state.nfs();
			map_mode = state.nfk();
			last_save_index = state.nfl();
			this.SetColorSpace(state.nfm());
			this.SetLocked(state.nfn());
		}
	}

	/// <summary>
	/// Stores the value in the lowest-indexed empty slot. If no slot is empty, including while the
	/// table still has its initial zero length, the value is not stored, so the table must first be
	/// sized through SetGraphicObjects.
	/// </summary>
	internal void AddGraphicObject(object value)
	{
		for (int index = 0; index < objects.Length; index++)
		{
			if (objects[index] == null)
			{
				objects[index] = value;
				return;
			}
		}
	}

	/// <summary>
	/// An empty slot, or an object of another type, yields null rather than an exception; only an
	/// index past the table throws.
	/// </summary>
	internal Brush GetBrushObject(ushort idx)
	{
		Brush b = null;
		if (idx >= objects.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405800140));
		}
		object o = objects[idx];
		if (o is BrushObject)
		{
			b = ((BrushObject)o).ikp();
		}
		else if (o is Brush)
		{
			b = (Brush)o;
		}
		return b;
	}

	internal Region GetRegionObject(ushort idx)
	{
		Region result = null;
		if (idx >= objects.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405800140));
		}
		object o = objects[idx];
		if (o is RegionObject)
		{
			result = ((RegionObject)o).ibp();
		}
		return result;
	}

	/// <summary>
	/// A slot holding a palette record, nothing, or any unlisted type leaves the selection
	/// unchanged. A region object replaces the clip region, not the path clip.
	/// </summary>
	internal void SelectObject(ushort idx)
	{
		if (idx >= objects.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405800140));
		}
		object o = objects[idx];
		if (o is BrushObject)
		{
			this.SetBrush(((BrushObject)o).ikp());
		}
		else if (o is Brush)
		{
			this.SetBrush((Brush)o);
		}
		else if (o is PatternBrushObject)
		{
			this.SetBrush(((PatternBrushObject)o).mdl());
		}
		else if (o is FontObject)
		{
			this.SetFont((FontObject)o);
		}
		else if (o is RegionObject)
		{
			this.SetClipRegion(((RegionObject)o).ibp());
		}
		return;
	}

	internal void DeleteObject(ushort idx)
	{
		if (idx >= objects.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405800082));
		}
		// The cleared slot becomes a candidate for AddGraphicObject, which fills the lowest empty
		// slot.
		objects[idx] = null;
		return;
	}

	internal void SelectPalette(ushort idx)
	{
		if (idx >= objects.Length)
		{
			throw new IndexOutOfRangeException(ResourceStrings.GetString(-1405799769));
		}
		object o = objects[idx];
		// An empty slot also fails this test and throws.
		if (o is PaletteRecord)
		{
			this.SetPaletteRef(PaletteObject.d((PaletteRecord)o));
			return;
		}
		else
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405799714));
		}
	}

	internal System.Drawing.Drawing2D.Matrix GetCombinedTransform()
	{
		System.Drawing.Drawing2D.Matrix result = new System.Drawing.Drawing2D.Matrix();
		// Append order sends a point through the base mapping first, then the world transform,
		// then the view transform. The getters return clones, so the stored matrices are not
		// modified.
		result.Multiply(GetBaseTransform(), System.Drawing.Drawing2D.MatrixOrder.Append);
		result.Multiply(GetWorldTransform(), System.Drawing.Drawing2D.MatrixOrder.Append);
		result.Multiply(GetViewTransform(), System.Drawing.Drawing2D.MatrixOrder.Append);
		return result;
	}

	internal System.Drawing.Drawing2D.Matrix ComputeMappingTransform()
	{
		float xScale, yScale, offsetX = 0, offsetY = 0;

		switch (this.GetMappingMode())
		{
			case vUZ.d:
				xScale = yScale = 1;
				break;
			case vUZ.v:
				// The fixed-scale cases start from GetScaleX and GetScaleY, which stay 0 until
				// SetScaleX and SetScaleY are called, and they negate the vertical factor, which
				// flips the y axis. With scale 96, this case gives 9.6 and -9.6.
				xScale = this.GetScaleX() / 10;
				yScale = -this.GetScaleY() / 10;
				break;
			case vUZ.c:
				xScale = this.GetScaleX() / 100;
				yScale = -this.GetScaleY() / 100;
				break;
			case vUZ.t:
				xScale = this.GetScaleX() * 25.4f / 100;
				yScale = -this.GetScaleY() * 25.4f / 100;
				break;
			case vUZ.n:
				xScale = this.GetScaleX() * 25.4f / 1000;
				yScale = -this.GetScaleY() * 25.4f / 1000;
				break;
			case vUZ.B:
				xScale = this.GetScaleX() * 25.4f / 1440;
				yScale = -this.GetScaleY() * 25.4f / 1440;
				break;
			case vUZ.b:
			case vUZ.m:
				// The scale is the viewport-to-window size ratio, falling back to 1 when either
				// rectangle is empty; a 200-wide viewport over a 100-wide window gives 2.
				xScale = this.GetViewport().IsEmpty || GetWindow().IsEmpty ? 1 : (float)this.GetViewport().Width / GetWindow().Width;
				yScale = this.GetViewport().IsEmpty || GetWindow().IsEmpty ? 1 : (float)this.GetViewport().Height / GetWindow().Height;
				break;
			// Any other mode yields the identity matrix and skips the origin offsets.
			default: return new System.Drawing.Drawing2D.Matrix();
		}

		// The offset puts the window origin on the viewport origin. Window X 100, viewport X 10
		// and scale 2 give an offset of -190, and 100 times 2 minus 190 is 10.
		offsetX = -this.GetWindow().X * xScale + this.GetViewport().X;
		offsetY = -this.GetWindow().Y * yScale + this.GetViewport().Y;

		System.Drawing.Drawing2D.Matrix transform = new System.Drawing.Drawing2D.Matrix();
		// Scale is prepended after the translation, so a point is scaled first and then offset.
		transform.Translate(offsetX, offsetY);
		transform.Scale(xScale, yScale);

		return transform;
	}

	internal void UpdateMappingTransform()
	{
		this.SetBaseTransform(this.ComputeMappingTransform());
	}

	internal void FitViewportAspect()
	{
		// Only the vUZ.b mode is fitted, and a zero window dimension returns early so that the
		// ratios below never divide by zero.
		if (this.GetMappingMode() != vUZ.b || this.GetWindow().Width == 0 || this.GetWindow().Height == 0)
		{
			return;
		}

		double xScale = ((float)this.GetViewport().Width / this.GetWindow().Width);
		double yScale = ((float)this.GetViewport().Height / this.GetWindow().Height);
		// Both axes take the smaller absolute scale and keep their own sign. A 100 by 50 window
		// and a 200 by 200 viewport give scales 2 and 4, so the viewport becomes 200 by 100; with
		// a viewport height of -200 it becomes 200 by -100. A zero viewport width makes the scale
		// 0, which collapses both sizes to 0.
		double scale = Math.Min(Math.Abs(xScale), Math.Abs(yScale));

		var rect = this.GetViewport();
		rect.Size = new System.Drawing.Size(
			(int)Math.Round(this.GetWindow().Width * scale * Math.Sign(xScale)),
			(int)Math.Round(this.GetWindow().Height * scale * Math.Sign(yScale)));
		this.SetViewport(rect);
	}

	public float GetScaleX()
	{
		return this.reference_hdpi;
	}
	public void SetScaleX(float value)
	{
		this.reference_hdpi = value;
	}
	public float GetScaleY()
	{
		return this.reference_vdpi;
	}
	public void SetScaleY(float value)
	{
		this.reference_vdpi = value;
	}
	public ActionOwner GetDrawingTool()
	{
		return this.renderer;
	}
	internal void SetDrawingTool(ActionOwner value)
	{
		this.renderer = value;
	}

	private MetafileSource metafile_image;
	private float reference_hdpi = 0;
	private float reference_vdpi = 0;

	private vUZ page_unit = vUZ.d;
	private System.Drawing.Rectangle frame_rectangle;
	private System.Drawing.Rectangle bounds_rectangle;

	private Brush brush;
	private Pen pen;
	/// <summary>
	/// Holds the current font, read and written by GetFont and SetFont.
	/// </summary>
	private FontObject bitmap_pattern;

	private ushort bk_mode;
	private System.Drawing.Drawing2D.FillMode poly_fillmode;
	private System.Drawing.Bitmap image;
	private System.Drawing.Bitmap text_stencil;
	private ushort text_background;
	private ushort text_justification;
	private Region region;

	private bool is_region_defined = false;
	private PaletteObject palette;
	private short last_save_index;
	private Region clip = new Region();
	private ColorSpaceObject base_file;

	private bool meta_placeable = true;
	private Matrix window_transform = new Matrix();
	private Matrix page_transform = new Matrix();
	private Matrix world_transform = new Matrix();
	private object[] objects = new object[0];
	/// <summary>
	/// This field and the next two back the text colour, background mode and back colour accessors,
	/// in that order.
	/// </summary>
	private Color pen_color = Color.Black;
	private BackgroundMode pen_style = BackgroundMode.v;
	private Color fill_color = Color.White;

	/// <summary>
	/// Current position, read and written through GetCurrentPosition and SetCurrentPosition.
	/// </summary>
	private Point text_align = new Point(0, 0);
	/// <summary>
	/// Backs the raster operation accessors, while map_mode backs the path mode accessors.
	/// </summary>
	private RasterOperation2 clip_mode = RasterOperation2.R2_COPYPEN;
	private SampleKind map_mode = SampleKind.Third;
	private Stack<DeviceContextState> state_stack = new Stack<DeviceContextState>();
	private Region window_clip = new Region();
	private System.Drawing.Drawing2D.Matrix pen_world_transform = new Matrix();

	private ActionOwner renderer;
	private bool patterns_ready;
	/// <summary>
	/// 4194304 shifted left by 1 is 8388608, so the bounds run from -4194304 to 4194304 on each
	/// axis.
	/// </summary>
	private System.Drawing.Rectangle default_bounds = new System.Drawing.Rectangle(-4194304, -4194304, 4194304 << 1, 4194304 << 1);
}
