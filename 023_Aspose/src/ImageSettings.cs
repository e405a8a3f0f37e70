/// <summary>
/// Holds optional image settings and records, per property, whether it has been given a value. Each
/// setter stores its value, marks its key in setFlags and sets notifying. Each getter throws
/// ArgumentException while its key is unset, so callers check the matching Is...Set method first.
/// The default constructor enters every key from propertyKeys as unset. The obsolete constructor
/// marks enabled and width as set without touching notifying.
/// </summary>
[MarkerAttribute]
internal sealed class ImageSettings
{
	[System.Obsolete]
	public ImageSettings(bool enabled, int width)
		: this()
	{
		// this() has already entered every key as false, which the getters' direct indexing
		// depends on.
		setFlags[ResourceStrings.GetString(-1405862620)] = true;
		this.enabled = enabled;
		setFlags[ResourceStrings.GetString(-1405862598)] = true;
		this.width = width;
	}

	/// <summary>
	/// Each instance gets a new Guid, fixed for its lifetime, so two objects with equal settings
	/// still have different ids.
	/// </summary>
	private readonly System.Guid instanceId;

	/// <summary>
	/// Sized from the static propertyKeys, which is already initialized before any instance exists.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, bool> setFlags = new System.Collections.Generic.Dictionary<string, bool>(propertyKeys.Length);

	private bool enabled;

	private int width;

	private int height;

	private double scale;

	private qb profile;

	private hb header;

	private double[] weights;

	private Cb metadata;

	private bool dirty;

	private bool notifying;

	public ImageSettings()
	{
		instanceId = System.Guid.NewGuid();
		string[] array = propertyKeys;
		foreach (string item in array)
		{
			setFlags.Add(item, value: false);
		}
	}

	/// <summary>
	/// There are eight keys, one per property. A setter and its getter must use the same string, or
	/// the getter throws even after a set.
	/// </summary>
	internal static readonly string[] propertyKeys = new string[8]
	{
		ResourceStrings.GetString(-1405862598),
		ResourceStrings.GetString(-1405862620),
		ResourceStrings.GetString(-1405862569),
		ResourceStrings.GetString(-1405862557),
		ResourceStrings.GetString(-1405862535),
		ResourceStrings.GetString(-1405862242),
		ResourceStrings.GetString(-1405862220),
		ResourceStrings.GetString(-1405862198)
	};

	/// <summary>
	/// Throwing instead of returning false keeps an unset value distinct from an explicit false.
	/// </summary>
	public bool Enabled()
	{
		if (setFlags[ResourceStrings.GetString(-1405862620)])
		{
			return enabled;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862191));
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
		setFlags[ResourceStrings.GetString(-1405862620)] = true;
		// Every setter sets notifying to true, and nothing in this class resets it.
		this.SetNotifying(value: true);
	}

	public int Width()
	{
		if (setFlags[ResourceStrings.GetString(-1405862598)])
		{
			return width;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862394));
	}

	public void SetWidth(int value)
	{
		width = value;
		setFlags[ResourceStrings.GetString(-1405862598)] = true;
		this.SetNotifying(value: true);
	}

	public int Height()
	{
		if (setFlags[ResourceStrings.GetString(-1405862569)])
		{
			return height;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862364));
	}

	public void SetHeight(int value)
	{
		height = value;
		setFlags[ResourceStrings.GetString(-1405862569)] = true;
		this.SetNotifying(value: true);
	}

	public double Scale()
	{
		if (setFlags[ResourceStrings.GetString(-1405862557)])
		{
			return scale;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862326));
	}

	public void SetScale(double value)
	{
		scale = value;
		setFlags[ResourceStrings.GetString(-1405862557)] = true;
		this.SetNotifying(value: true);
	}

	public qb Profile()
	{
		if (setFlags[ResourceStrings.GetString(-1405862535)])
		{
			return profile;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862278));
	}

	public void SetProfile(qb value)
	{
		profile = value;
		setFlags[ResourceStrings.GetString(-1405862535)] = true;
		this.SetNotifying(value: true);
	}

	public hb Header()
	{
		if (setFlags[ResourceStrings.GetString(-1405862242)])
		{
			return header;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405861972));
	}

	public void SetHeader(hb value)
	{
		header = value;
		setFlags[ResourceStrings.GetString(-1405862242)] = true;
		this.SetNotifying(value: true);
	}

	public Cb Metadata()
	{
		if (setFlags[ResourceStrings.GetString(-1405862198)])
		{
			return metadata;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405861924));
	}

	public void SetMetadata(Cb value)
	{
		metadata = value;
		setFlags[ResourceStrings.GetString(-1405862198)] = true;
		this.SetNotifying(value: true);
	}

	public bool IsEnabledSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862620));
	}

	public bool IsWidthSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862598));
	}

	public bool IsHeightSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862569));
	}

	public bool IsScaleSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862557));
	}

	public bool IsHeaderSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862242));
	}

	public bool IsProfileSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862535));
	}

	public bool IsWeightsSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862220));
	}

	public bool IsMetadataSet()
	{
		return this.IsSet(ResourceStrings.GetString(-1405862198));
	}

	public double[] Weights()
	{
		// Returns the stored array itself, so changes the caller makes show up in these settings.
		if (setFlags[ResourceStrings.GetString(-1405862220)])
		{
			return weights;
		}
		throw new System.ArgumentException(ResourceStrings.GetString(-1405862139));
	}

	public void SetWeights(double[] value)
	{
		// Stores the caller's array without copying it.
		weights = value;
		setFlags[ResourceStrings.GetString(-1405862220)] = true;
		this.SetNotifying(value: true);
	}

	internal bool IsDirty()
	{
		return dirty;
	}

	internal void SetDirty(bool value)
	{
		dirty = value;
	}

	internal System.Guid GetInstanceId()
	{
		return instanceId;
	}

	internal bool IsNotifying()
	{
		return notifying;
	}

	internal void SetNotifying(bool value)
	{
		notifying = value;
	}

	/// <summary>
	/// Unknown keys give false here, whereas the getters index setFlags directly and would throw
	/// KeyNotFoundException.
	/// </summary>
	internal bool IsSet(string key)
	{
		if (setFlags.ContainsKey(key))
		{
			return setFlags[key];
		}
		return false;
	}
}
