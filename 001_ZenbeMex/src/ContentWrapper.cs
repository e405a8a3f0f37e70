internal sealed partial class ContentWrapper : DocumentHandleBase
{
	private readonly BoundedRange2 geometry;

	private readonly Transformer transformer;

	private readonly ProtectedBlob scene;

	private readonly BigNumber2 brush;

	private readonly BigNumber2 secondaryBrush;

	/// <summary>
	/// Shorter constructors forward to the full one, passing null for a missing secondary brush or
	/// key info; the byte-array form first turns its data into a CategoryFilter through
	/// CategoryFilter.FromBytes.
	/// </summary>
	public ContentWrapper(CurveContext context, ProtectedBlob scene, BigNumber2 brush)
		: this(context, scene, brush, null, (CategoryFilter)null)
	{
	}

	public ContentWrapper(CurveContext context, ProtectedBlob scene, BigNumber2 brush, BigNumber2 secondaryBrush)
		: this(context, scene, brush, secondaryBrush, (CategoryFilter)null)
	{
	}

	public ContentWrapper(CurveContext context, ProtectedBlob scene, BigNumber2 brush, BigNumber2 secondaryBrush, byte[] data)
		: this(context, scene, brush, secondaryBrush, CategoryFilter.FromBytes(data))
	{
	}

	public ContentWrapper(CurveContext context, ProtectedBlob scene, BigNumber2 brush, BigNumber2 secondaryBrush, CategoryFilter keyInfo)
	{
		transformer = new Transformer(context, keyInfo);
		this.scene = scene;
		this.brush = brush;
		this.secondaryBrush = secondaryBrush;
		Handle handle = context.GetHandle();
		// The context handle decides the geometry: a single value becomes a one-argument
		// BoundedRange2, a sequence must hold exactly 3 or 5 identifiers, and any other shape
		// throws ArgumentException.
		if (FontResolver.IsSingleValue(handle))
		{
			geometry = new BoundedRange2(handle.GetValue());
			return;
		}
		if (FontResolver.IsSequence(handle))
		{
			// With 3 parts the range takes parts[2] then parts[1]; with 5 parts it takes parts[4]
			// then parts[1] to parts[3]; parts[0] is never read.
			int[] parts = ((IntSetMap)(object)handle).GetIdentifier().ToArray();
			if (parts.Length == 3)
			{
				geometry = new BoundedRange2(parts[2], parts[1]);
				return;
			}
			if (parts.Length == 5)
			{
				geometry = new BoundedRange2(parts[4], parts[1], parts[2], parts[3]);
				return;
			}
			throw new System.ArgumentException(StringTable.GetString(1246075573));
		}
		throw new System.ArgumentException(StringTable.GetString(1246075517));
	}

	/// <summary>
	/// Null gives null, and a value that already is a ContentWrapper comes back as the same
	/// instance, so wrapping twice never builds a second object; anything else goes through
	/// ValueList2.GetInstance.
	/// </summary>
	public static ContentWrapper Wrap(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is ContentWrapper result)
		{
			return result;
		}
		return new ContentWrapper(ValueList2.GetInstance(value));
	}

	public static ContentWrapper Wrap(ValueSource2 source, bool isExplicit)
	{
		return new ContentWrapper(ValueList2.GetInstance(source, isExplicit));
	}

	/// <summary>
	/// Unlike the object overload, a null handle throws ArgumentNullException; null is returned
	/// only when ValueList2.GetInstance returns null for the handle.
	/// </summary>
	public static ContentWrapper Wrap(DocumentHandleBase handle)
	{
		if (handle == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1246075477));
		}
		if (handle is ContentWrapper result)
		{
			return result;
		}
		ValueList2 values = ValueList2.GetInstance(handle);
		if (values != null)
		{
			return new ContentWrapper(values);
		}
		return null;
	}

	public static ContentWrapper WrapFromStream(ValueSource2 source, bool isExplicit)
	{
		return new ContentWrapper(ValueList2.GetInstanceFromStream(source, isExplicit));
	}

	public CurveContext GetSource()
	{
		return transformer.GetContext();
	}

	/// <summary>
	/// Returns the root of the scene blob.
	/// </summary>
	public TreeNode4 Camera()
	{
		return scene.GetRoot();
	}

	public BigNumber2 Brush()
	{
		return brush;
	}

	public BigNumber2 SecondaryBrush()
	{
		return secondaryBrush;
	}

	/// <summary>
	/// Data and key info are read from the transformer built in the constructor, not from fields of
	/// their own.
	/// </summary>
	public byte[] Data()
	{
		return transformer.GetData();
	}

	public CategoryFilter KeyInfo()
	{
		return transformer.GetKeyInfo();
	}

	public Transformer Transformer()
	{
		return transformer;
	}

	public BoundedRange2 Geometry()
	{
		return geometry;
	}

	public ProtectedBlob Scene()
	{
		return scene;
	}

	/// <summary>
	/// Encodes in a fixed order: a default integer, geometry, transformer, scene, and the brush as
	/// an integer. The secondary brush is appended only when it is non-null, so the list holds 5 or
	/// 6 items and readers must treat the sixth as optional.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		ItemList items = new ItemList(6);
		items.Add(new DocumentHandleBase[] { IntegerValue.DefaultValue, geometry, transformer, scene, new IntegerValue(brush) });
		if (secondaryBrush != null)
		{
			items.Add(new IntegerValue(secondaryBrush));
		}
		return new ItemList2(items);
	}
}
