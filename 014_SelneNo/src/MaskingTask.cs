internal abstract partial class MaskingTask : TiledRasterImage
{
	#region Fields

	protected readonly SelneNo.Masking.Options.MaskingOptions Options;
	private readonly System.Collections.Generic.IList<int> maskIndices;
	private readonly System.Collections.Generic.Dictionary<int, SelneNo.Color> colors;
	private int passCount;
	private SelneNo.Masking.Options.IMaskingArgs maskingArgs;
	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="MaskingTask"/> class.
	/// </summary>
	/// <param name="image">The image to be masked.</param>
	/// <param name="maskingOptions">The image masking options.</param>
	/// <param name="reader">The reader of the stored task state.</param>
	protected MaskingTask(SelneNo.RasterImage image, SelneNo.Masking.Options.MaskingOptions maskingOptions, System.IO.BinaryReader reader)
		: this(image, maskingOptions)
	{
		// Must read fields in the order WriteTypeName writes them after its base part: count, the
		// index and colour pairs, then the pass count.
		int dicCount = reader.ReadInt32();
		// A zero or negative count reads no entries.
		if (dicCount > 0)
		{
			var serializer = ConverterRegistry.Resolve(typeof(SelneNo.Color));
			for (int i = 0; i < dicCount; i++)
			{
				int index = reader.ReadInt32();
				var value = (SelneNo.Color) serializer.ReadObject(reader);
				// Add throws if an index appears twice in the stored state.
				this.colors.Add(index, value);
			}
		}
		SetPassCount(reader.ReadInt32());
	}
	#endregion

	#region Properties

	/// <summary>
	/// Gets the number of initial masks that should be used.
	/// </summary>
	/// <value>The number of initial masks that should be used.</value>
	public int GetPassCount()
	{
		return this.passCount;
	}


	/// <summary>
	/// Sets the number of initial masks that should be used.
	/// </summary>
	/// <value>The number of initial masks that should be used.</value>
	public void SetPassCount(int value)
	{
		this.passCount = value;
	}

	public SelneNo.Masking.Options.IMaskingArgs GetMaskingArgs()
	{
		return this.maskingArgs;
	}

	public void SetMaskingArgs(SelneNo.Masking.Options.IMaskingArgs value)
	{
		this.maskingArgs = value;
	}
	#endregion

	#region Methods
	#region Protected

	public virtual SelneNo.Masking.Result.MaskingResult CreateResult()
	{
		// Without Decompose there are at most 2 layers: a pass count of 5 gives 5 layers with
		// Decompose and 2 without.
		int colorsCount = Options.Decompose ? GetPassCount() : System.Math.Min(GetPassCount(), 2);
		var result = LayeredMaskingResult2.Create(Options, this.bounds, this.Image, this.maskIndices, this.colors);
		for (int i = 0; i < colorsCount; i++)
			result.AddLayer();

		return result;
	}


	/// <summary>
	/// Colours are written in dictionary order; the reading constructor does not depend on that
	/// order.
	/// </summary>
	public override void WriteTypeName(System.IO.BinaryWriter writer)
	{
		base.WriteTypeName(writer);

		var serializer = ConverterRegistry.Resolve(typeof(SelneNo.Color));
		writer.Write(this.colors.Count);
		foreach (var pair in this.colors)
		{
			writer.Write(pair.Key);
			serializer.WriteObject(pair.Value, writer);
		}
		writer.Write(GetPassCount());
	}

	/// <summary>
	/// Runs the masking with a state that reports nothing.
	/// </summary>
	/// <param name="preview">Whether to run in preview mode.</param>
	public void StartAsync(bool preview)
	{
		RunAsync(new NullAsyncTaskState(), preview);
	}

	public abstract void RunAsync(SelneNo.AsyncTask.IAsyncTaskState state, bool preview);
	/// <summary>
	/// Replaces the existent target color by other one.
	/// </summary>
	/// <param name="newColor">The new color.</param>
	/// <param name="idx">The color index.</param>
	protected void SetColor(SelneNo.Color newColor, int idx)
	{
		// The indexer adds the colour when the index is new and replaces it otherwise.
		this.colors[idx] = newColor;
	}

	/// <summary>
	/// Sets the mask index of the pixel at the specified row and column.
	/// </summary>
	/// <param name="row">The pixel row.</param>
	/// <param name="column">The pixel column.</param>
	/// <param name="alpha">The mask index.</param>
	protected void SetPixelIndex(int row, int column, int alpha)
	{
		// Takes a row and column and maps them to a list position, unlike SetIndex, which takes
		// the position itself.
		this.maskIndices[GetTileIndex(row, column)] = alpha;
	}

	/// <summary>
	/// Sets the mask index at the specified position.
	/// </summary>
	/// <param name="column">The position.</param>
	/// <param name="alpha">The mask index.</param>
	protected void SetIndex(int column, int alpha)
	{
		this.maskIndices[column] = alpha;
	}
	#endregion
	#endregion
}
