/*
 * Holds the drawing state used during replay: a table of cached resources keyed by record id, the
 * selected brush, pen, path, region, font, string format, image attributes and image with their
 * descriptors, and the unit, world and host transforms. Resources enter the table through
 * CacheResource and become current through the matching Set method; the Get methods then return
 * them or throw if none was selected. Clip, bounds, page and host values are forwarded to the
 * GraphicsContext, and the target to the GraphicsState3. Saved states come in two kinds: a
 * depth-indexed stack restored by PopSavedState, and index-keyed containers closed by
 * EndSavedContainer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class ObjectResolver
{
	private GraphicsContext context;

	private Brush currentBrush;

	private BrushBinding brushBinding;

	private Pen currentPen;

	private SizedRecord penBinding;

	private GraphicsPath currentPath;

	private Message pathBinding;

	private Region currentRegion;

	private RecordData2 regionBinding;

	private Font currentFont;

	private RecordData3 fontBinding;

	private StringFormat currentFormat;

	private ChunkRecord formatBinding;

	private ImageAttributes currentImageAttributes;

	private ImageAttributesBinding imageAttributesBinding;

	private ProfileWriter currentImage;

	private ImageHandleBinding imageBinding;

	private readonly GraphicsState3 state;

	/// <summary>
	/// Set to true whenever the clip region, bounds region, world transform or unit transform
	/// changes through this class; nothing in this class clears it.
	/// </summary>
	internal bool isDirty;

	/// <summary>
	/// Resource table: each id maps to the object and the descriptor it was cached with, and a
	/// later CacheResource with the same id replaces both.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, TaggedValue> objects = new Dictionary<int, TaggedValue>();

	/// <summary>
	/// Save slots indexed by depth from the bottom; slots that PushSavedState skips hold null.
	/// </summary>
	private System.Collections.Generic.Stack<SavedState> savedStates = new Stack<SavedState>();

	/// <summary>
	/// Container states keyed by index, filled by StoreSavedState and removed by EndSavedContainer.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, SavedState> containers = new Dictionary<int, SavedState>();

	/// <summary>
	/// Maps page units to device pixels and starts as identity; SetUnitScale rebuilds it.
	/// </summary>
	private Matrix unitTransform = new Matrix();

	private float scaleFactor = 1f;

	private RecordKind4 unitType = RecordKind4.UnitTypeDisplay;

	private Matrix worldTransform = new Matrix();

	private Bitmap bitmap;

	public ObjectResolver(GraphicsState3 state, GraphicsContext context)
	{
		this.state = state;
		this.context = context;
		scaleFactor = 1f;
		unitType = RecordKind4.UnitTypeDisplay;
	}

	public void Attach(object target)
	{
		state.SetTarget(target);
	}

	public TSurface GetTarget<TSurface>()
	{
		return state.GetTarget<TSurface>();
	}

	public FontSource GetClipState()
	{
		return context.GetClipState();
	}

	public void SetClipState(FontSource clipState)
	{
		context.SetClipState(clipState);
	}

	public Region GetClipRegion()
	{
		return context.GetClipRegion();
	}

	public void SetClipRegion(Region region)
	{
		context.SetClipRegion(region);
		isDirty = true;
	}

	internal Matrix GetHostTransform()
	{
		return context.GetHostTransform();
	}

	internal void SetHostTransform(Matrix matrix)
	{
		context.SetHostTransform(matrix);
	}

	internal Matrix GetResourceTransform()
	{
		return state.GetDeviceTransform();
	}

	public Matrix GetWorldTransform()
	{
		return worldTransform;
	}

	public void SetWorldTransform(Matrix matrix)
	{
		worldTransform = matrix;
		isDirty = true;
	}

	public Matrix GetPageTransform()
	{
		return context.GetPageTransform();
	}

	public void SetPageTransform(Matrix matrix)
	{
		context.SetPageTransform(matrix);
	}

	public Region GetBoundsRegion()
	{
		return context.GetBoundsRegion();
	}

	public void SetBoundsRegion(Region region)
	{
		context.SetBoundsRegion(region);
		isDirty = true;
	}

	/// <summary>
	/// Every resource getter throws InvalidOperationException until the matching Set method has
	/// selected a resource, so a resource must be selected before it is used.
	/// </summary>
	public Brush GetBrush()
	{
		if (currentBrush == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893408));
		}
		return currentBrush;
	}

	public Pen GetPen()
	{
		if (currentPen == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893379));
		}
		return currentPen;
	}

	public Font GetFont()
	{
		if (currentFont == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893220));
		}
		return currentFont;
	}

	public GraphicsPath GetPath()
	{
		if (currentPath == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893190));
		}
		return currentPath;
	}

	public Region GetRegion()
	{
		if (currentRegion == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893304));
		}
		return currentRegion;
	}

	public StringFormat GetFormat()
	{
		if (currentFormat == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596893272));
		}
		return currentFormat;
	}

	public ImageAttributes GetImageAttributes()
	{
		if (currentImageAttributes == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596885922));
		}
		return currentImageAttributes;
	}

	public ProfileWriter GetImage()
	{
		if (currentImage == null)
		{
			throw new InvalidOperationException(ResourceCache.Lookup(596885899));
		}
		return currentImage;
	}

	/// <summary>
	/// The binding getters return null, without throwing, when nothing has been selected.
	/// </summary>
	public BrushBinding GetBrushBinding()
	{
		return brushBinding;
	}

	public SizedRecord GetPenBinding()
	{
		return penBinding;
	}

	public Message GetPathBinding()
	{
		return pathBinding;
	}

	public RecordData2 GetRegionBinding()
	{
		return regionBinding;
	}

	public RecordData3 GetFontBinding()
	{
		return fontBinding;
	}

	public ChunkRecord GetFormatBinding()
	{
		return formatBinding;
	}

	public ImageAttributesBinding GetImageAttributesBinding()
	{
		return imageAttributesBinding;
	}

	public ImageHandleBinding GetImageBinding()
	{
		return imageBinding;
	}

	/// <summary>
	/// With isColor set, id is a packed ARGB value rather than a table key:
	/// unchecked((int)0xFFFF0000) gives an opaque red SolidBrush and a new binding describing that
	/// color. Otherwise id is looked up in the table. An unknown id leaves the current brush
	/// unchanged, and an entry that is not a Brush throws ArgumentException with the id appended.
	/// </summary>
	internal void SetBrush(int id, bool isColor)
	{
		if (isColor)
		{
			Color color = Color.FromArgb(id);
			currentBrush = new SolidBrush(color);
			brushBinding = new BrushBinding();
			SolidBrushSource source = new SolidBrushSource();
			source.SetHeader(new BrushHeader(color));
			brushBinding.SetSource((BrushSource2)source);
			return;
		}
		if (objects.ContainsKey(id))
		{
			Brush brush = objects[id].GetValue() as Brush;
			if (brush != null)
			{
				currentBrush = brush;
				// This cast throws InvalidCastException if the entry was cached with a descriptor
				// of another type.
				brushBinding = (BrushBinding)(object)objects[id].GetDescriptor();
				return;
			}
			throw new ArgumentException(ResourceCache.Lookup(596885994) + id.ToString());
		}
	}

	/// <summary>
	/// Adds or overwrites the entry without checking types, so a mismatch shows only when a Set
	/// method selects this id.
	/// </summary>
	internal void CacheResource(int id, object value, CapEntryBase descriptor)
	{
		if (objects.ContainsKey(id))
		{
			objects[id] = new TaggedValue(value, descriptor);
		}
		else
		{
			objects.Add(id, new TaggedValue(value, descriptor));
		}
	}

	/// <summary>
	/// Every Set method below follows this pattern. An unknown id is ignored, a value of the wrong
	/// type throws ArgumentException with the id appended, and on success the value and its
	/// descriptor become current together.
	/// </summary>
	internal void SetPen(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		Pen pen = objects[id].GetValue() as Pen;
		if (pen != null)
		{
			currentPen = pen;
			penBinding = (SizedRecord)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885808) + id.ToString());
	}

	internal void SetPath(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		GraphicsPath graphicsPath = objects[id].GetValue() as GraphicsPath;
		if (graphicsPath != null)
		{
			currentPath = graphicsPath;
			pathBinding = (Message)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885786) + id.ToString());
	}

	internal void SetRegion(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		Region region = objects[id].GetValue() as Region;
		if (region != null)
		{
			currentRegion = region;
			regionBinding = (RecordData2)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885866) + id.ToString());
	}

	internal void SetFont(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		Font font = objects[id].GetValue() as Font;
		if (font != null)
		{
			currentFont = font;
			fontBinding = (RecordData3)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885694) + id.ToString());
	}

	internal void SetFormat(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		StringFormat stringFormat = objects[id].GetValue() as StringFormat;
		if (stringFormat != null)
		{
			currentFormat = stringFormat;
			formatBinding = (ChunkRecord)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885638) + id.ToString());
	}

	internal void SetImageAttributes(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		ImageAttributes imageAttributes = objects[id].GetValue() as ImageAttributes;
		if (imageAttributes != null)
		{
			currentImageAttributes = imageAttributes;
			imageAttributesBinding = (ImageAttributesBinding)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885716) + id.ToString());
	}

	internal void SetImage(int id)
	{
		if (!objects.ContainsKey(id))
		{
			return;
		}
		ProfileWriter image = objects[id].GetValue() as ProfileWriter;
		if (image != null)
		{
			currentImage = image;
			imageBinding = (ImageHandleBinding)(object)objects[id].GetDescriptor();
			return;
		}
		throw new ArgumentException(ResourceCache.Lookup(596885549) + id.ToString());
	}

	/// <summary>
	/// Overwrites any state already stored under the same index.
	/// </summary>
	internal void StoreSavedState(int index, SavedState savedState)
	{
		containers[index] = savedState;
	}

	/// <summary>
	/// Does nothing for an unknown index. For a stored state, it restores the unit, world and host
	/// transforms from clones, so later changes do not alter the saved matrices. It then restores
	/// the unit type and scale factor and ends the Graphics container. The entry is removed even
	/// when it holds null.
	/// </summary>
	public void EndSavedContainer(int index, Graphics graphics)
	{
		SavedState saved;
		if (containers.TryGetValue(index, out saved))
		{
			if (saved != null)
			{
				SetUnitTransform(saved.GetUnitTransform().Clone());
				SetWorldTransform(saved.GetWorldTransform().Clone());
				SetHostTransform(saved.GetHostTransform().Clone());
				SetUnitType(saved.GetUnitType());
				SetScaleFactor(saved.GetScaleFactor());
				graphics.EndContainer(saved.GetContainer());
			}
			containers.Remove(index);
		}
	}

	/// <summary>
	/// Leaves savedState at position depth from the bottom, padding with nulls or discarding deeper
	/// entries as needed. Example: with 1 entry and depth 3, two nulls are pushed and then the
	/// state, giving 4 entries; with 5 entries and depth 2, three are popped first, giving 3.
	/// </summary>
	public void PushSavedState(int depth, SavedState savedState)
	{
		if (savedStates.Count < depth)
		{
			while (savedStates.Count < depth)
			{
				savedStates.Push(null);
			}
		}
		if (savedStates.Count > depth)
		{
			while (savedStates.Count > depth)
			{
				savedStates.Pop();
			}
		}
		if (savedStates.Count == depth)
		{
			savedStates.Push(savedState);
		}
	}

	/// <summary>
	/// Pops down to depth entries and restores from the last one popped, which is the entry that
	/// was at position depth. Example: with 4 entries and depth 1, three are popped and the entry
	/// at position 1 is used. If nothing is popped, or that entry is a null pad, nothing changes. A
	/// null graphics skips only the Graphics restore; the tracked transforms are still reset from
	/// clones.
	/// </summary>
	public void PopSavedState(int depth, Graphics graphics)
	{
		SavedState saved = null;
		if (savedStates.Count > depth)
		{
			while (savedStates.Count > depth)
			{
				saved = savedStates.Pop();
			}
		}
		if (saved != null)
		{
			if (graphics != null)
			{
				graphics.Restore(saved.GetGraphicsState());
			}
			SetHostTransform(saved.GetHostTransform().Clone());
			SetWorldTransform(saved.GetWorldTransform().Clone());
			SetUnitTransform(saved.GetUnitTransform().Clone());
			SetUnitType(saved.GetUnitType());
			SetScaleFactor(saved.GetScaleFactor());
		}
	}

	/// <summary>
	/// Starts from identity and appends world and then unit, so points go through the world
	/// transform first and the unit transform second. Returns a new Matrix on each call.
	/// </summary>
	public Matrix GetCombinedTransform()
	{
		Matrix matrix = new Matrix();
		matrix.Multiply(GetWorldTransform(), MatrixOrder.Append);
		matrix.Multiply(GetUnitTransform(), MatrixOrder.Append);
		return matrix;
	}

	/// <summary>
	/// Builds a uniform scale to pixels at 96 per inch. Example: Point with scale 1 gives 96/72,
	/// about 1.333; Millimeter with scale 2 gives 192/25.4, about 7.56; Document gives 0.32 per
	/// unit. Units not listed, such as Display, leave identity. The field is assigned directly, so
	/// isDirty is not set.
	/// </summary>
	public void SetUnitScale(GraphicsUnit unit, float scale)
	{
		Matrix matrix = new Matrix();
		switch (unit)
		{
		case GraphicsUnit.World:
			matrix.Scale(scale, scale);
			break;
		case GraphicsUnit.Pixel:
			matrix.Scale(scale, scale);
			break;
		case GraphicsUnit.Point:
			matrix.Scale(scale * 96f / 72f, scale * 96f / 72f);
			break;
		case GraphicsUnit.Inch:
			matrix.Scale(scale * 96f, scale * 96f);
			break;
		case GraphicsUnit.Document:
			matrix.Scale(scale * 96f / 300f, scale * 96f / 300f);
			break;
		case GraphicsUnit.Millimeter:
			matrix.Scale(scale * 96f / 25.4f, scale * 96f / 25.4f);
			break;
		}
		unitTransform = matrix;
	}

	public Matrix GetUnitTransform()
	{
		return unitTransform;
	}

	public void SetUnitTransform(Matrix matrix)
	{
		unitTransform = matrix;
		isDirty = true;
	}

	public float GetScaleFactor()
	{
		return scaleFactor;
	}

	public void SetScaleFactor(float value)
	{
		scaleFactor = value;
	}

	public RecordKind4 GetUnitType()
	{
		return unitType;
	}

	public void SetUnitType(RecordKind4 value)
	{
		unitType = value;
	}

	public Bitmap GetBitmap()
	{
		return bitmap;
	}

	public void SetBitmap(Bitmap value)
	{
		bitmap = value;
	}
}
