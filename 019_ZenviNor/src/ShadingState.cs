/*
 * Holds a mutable shading context: a color table in Shape, lower and upper bounds for each RGB
 * channel, pending channel values, a current color looked up by index, and several parameter
 * arrays. Flush clamps the pending red, green and blue into their bounds, writes the resulting
 * color into the table at a given slot and zeroes the pending values, but does nothing while
 * IsPassthrough is set. SetShape decides that flag from the table's type, and SetIndex reads the
 * current color from whatever table is installed, so the table should be set before an index is
 * chosen. Clone copies every array, the pattern, the layers and the current color, while
 * CopyStateTo moves only four fields.
 */
using System;
using ZenviNor;

internal sealed class ShadingState
{
	internal ChannelKind3 Material;

	internal ColorTableBase Shape;

	internal ColorModel3 Transform;

	internal float MinRed;

	internal float MinGreen;

	internal float MinBlue;

	internal ColorMode3 Binding;

	internal float Weight;

	internal float[] Samples;

	internal float[] Offsets;

	internal float[] Weights;

	internal float Scale;

	internal float Bias;

	internal float[] Keys;

	internal float[] Values;

	internal ImageBlob2 Pattern;

	internal CadEnumValue Anchor;

	internal RawRecord[] Layers;

	internal int Depth;

	internal int Level;

	internal FilterKind3 Source;

	/// <summary>
	/// Upper bounds start at 255 and the lower bounds at 0, so by default Flush limits each channel
	/// to the range 0 to 255.
	/// </summary>
	internal float MaxRed = 255f;

	internal float MaxGreen = 255f;

	internal float MaxBlue = 255f;

	internal int Repeat = 1;

	internal int Slot = 1;

	/// <summary>
	/// Pending channels start at -1, below the default minimum of 0, so a Flush before any value is
	/// set raises each one to its lower bound.
	/// </summary>
	internal float PendingRed = -1f;

	internal float PendingGreen = -1f;

	internal float PendingBlue = -1f;

	internal PropertyCode Context;

	internal bool Enabled;

	/// <summary>
	/// Starts as black and changes only through SetIndex, Clone or CopyStateTo.
	/// </summary>
	internal Color5 CurrentColor = new Color5(0, 0, 0);

	/// <summary>
	/// Starts true, so Flush is a no-op until SetShape installs one of the recognised palette types
	/// or a constructor passes false.
	/// </summary>
	internal bool IsPassthrough = true;

	internal int Index;

	/// <summary>
	/// Every constructor runs Initialize first, so Shape is a MonochromePalette, and IsPassthrough
	/// is taken from the argument rather than from the table type.
	/// </summary>
	public ShadingState(bool isPassthrough)
	{
		Initialize();
		IsPassthrough = isPassthrough;
	}

	/// <summary>
	/// Index is stored directly without a table lookup, so CurrentColor stays black until SetIndex
	/// runs.
	/// </summary>
	public ShadingState(int index)
	{
		Initialize();
		Index = index;
	}

	public ShadingState(bool isPassthrough, int index)
	{
		Initialize();
		IsPassthrough = isPassthrough;
		Index = index;
	}

	/// <summary>
	/// Installs a MonochromePalette as the default table and resets Transform, Binding and Context
	/// to their defaults; the field initializers have already run by this point.
	/// </summary>
	private void Initialize()
	{
		Shape = new MonochromePalette();
		Transform = default(ColorModel3);
		Binding = default(ColorMode3);
		Context = default(PropertyCode);
	}

	public void Flush(int index)
	{
		if (IsPassthrough)
		{
			return;
		}
		// Each channel is clamped into its own range, for example with the defaults PendingRed 300
		// becomes 255 and -1 becomes 0; the else branch means the lower bound is tested first.
		if (PendingRed < MinRed)
		{
			PendingRed = MinRed;
		}
		else if (PendingRed > MaxRed)
		{
			PendingRed = MaxRed;
		}
		if (PendingGreen < MinGreen)
		{
			PendingGreen = MinGreen;
		}
		else if (PendingGreen > MaxGreen)
		{
			PendingGreen = MaxGreen;
		}
		if (PendingBlue < MinBlue)
		{
			PendingBlue = MinBlue;
		}
		else if (PendingBlue > MaxBlue)
		{
			PendingBlue = MaxBlue;
		}
		// The int casts truncate, so 12.9 becomes 12 before the color is stored at the given index
		// of the table.
		Shape.SetColor(new Color5((int)PendingRed, (int)PendingGreen, (int)PendingBlue), index);
		// The reset is to 0, not to the initial -1, so a second Flush without new values writes 0
		// clamped into each range.
		PendingRed = 0f;
		PendingGreen = 0f;
		PendingBlue = 0f;
	}

	public int GetIndex()
	{
		return Index;
	}

	public void SetIndex(int index)
	{
		Index = index;
		// Stores a clone of the table entry so that later changes to CurrentColor do not reach
		// back into the table, then tags it with the current Transform.
		CurrentColor = (Color5)Shape.GetColor(Index).Clone();
		CurrentColor.SetKind(Transform);
	}

	public Color5 GetCurrentColor()
	{
		return CurrentColor;
	}

	public ChannelKind3 GetMaterial()
	{
		return Material;
	}

	public void SetMaterial(ChannelKind3 material)
	{
		Material = material;
	}

	public ColorTableBase GetShape()
	{
		return Shape;
	}

	public void SetShape(ColorTableBase shape)
	{
		// A null shape leaves the table in place, and an equal shape is not reassigned.
		if (shape != null && !shape.Equals((object)Shape))
		{
			Shape = shape;
		}
		// The type test uses the argument, not the stored table, so passing null keeps the old
		// table yet still sets IsPassthrough to true.
		if (shape is VersionedItems || shape is IndexedColorPalette || shape is StandardPalette)
		{
			IsPassthrough = false;
			return;
		}
		IsPassthrough = true;
	}

	public ColorModel3 GetTransform()
	{
		return Transform;
	}

	public void SetTransform(ColorModel3 transform)
	{
		Transform = transform;
	}

	public float GetMinRed()
	{
		return MinRed;
	}

	public void SetMinRed(float minRed)
	{
		MinRed = minRed;
	}

	public float GetMaxRed()
	{
		return MaxRed;
	}

	public void SetMaxRed(float maxRed)
	{
		MaxRed = maxRed;
	}

	public float GetMinGreen()
	{
		return MinGreen;
	}

	public void SetMinGreen(float minGreen)
	{
		MinGreen = minGreen;
	}

	public float GetMaxGreen()
	{
		return MaxGreen;
	}

	public void SetMaxGreen(float maxGreen)
	{
		MaxGreen = maxGreen;
	}

	public float GetMinBlue()
	{
		return MinBlue;
	}

	public void SetMinBlue(float minBlue)
	{
		MinBlue = minBlue;
	}

	public float GetMaxBlue()
	{
		return MaxBlue;
	}

	public void SetMaxBlue(float maxBlue)
	{
		MaxBlue = maxBlue;
	}

	public int GetRepeat()
	{
		return Repeat;
	}

	public void SetRepeat(int repeat)
	{
		Repeat = repeat;
	}

	public int GetSlot()
	{
		return Slot;
	}

	public void SetSlot(int slot)
	{
		Slot = slot;
	}

	public ColorMode3 GetBinding()
	{
		return Binding;
	}

	public void SetBinding(ColorMode3 binding)
	{
		Binding = binding;
	}

	public float GetWeight()
	{
		return Weight;
	}

	public void SetWeight(float weight)
	{
		Weight = weight;
	}

	public ImageBlob2 GetPattern()
	{
		return Pattern;
	}

	public void SetPattern(ImageBlob2 pattern)
	{
		Pattern = pattern;
	}

	public CadEnumValue GetAnchor()
	{
		return Anchor;
	}

	public void SetAnchor(CadEnumValue anchor)
	{
		Anchor = anchor;
	}

	public RawRecord[] GetLayers()
	{
		return Layers;
	}

	public void SetLayers(RawRecord[] layers)
	{
		Layers = layers;
	}

	public float GetPendingRed()
	{
		return PendingRed;
	}

	public void SetPendingRed(float pendingRed)
	{
		PendingRed = pendingRed;
	}

	public float GetPendingGreen()
	{
		return PendingGreen;
	}

	public void SetPendingGreen(float pendingGreen)
	{
		PendingGreen = pendingGreen;
	}

	public float GetPendingBlue()
	{
		return PendingBlue;
	}

	public void SetPendingBlue(float pendingBlue)
	{
		PendingBlue = pendingBlue;
	}

	public PropertyCode GetContext()
	{
		return Context;
	}

	public void SetContext(PropertyCode context)
	{
		Context = context;
	}

	public bool GetEnabled()
	{
		return Enabled;
	}

	public void SetEnabled(bool enabled)
	{
		Enabled = enabled;
	}

	public int GetDepth()
	{
		return Depth;
	}

	public void SetDepth(int depth)
	{
		Depth = depth;
	}

	public int GetLevel()
	{
		return Level;
	}

	public void SetLevel(int level)
	{
		Level = level;
	}

	public FilterKind3 GetSource()
	{
		return Source;
	}

	public void SetSource(FilterKind3 source)
	{
		Source = source;
	}

	public float[] GetSamples()
	{
		return Samples;
	}

	public void SetSamples(float[] samples)
	{
		Samples = samples;
	}

	public float[] GetOffsets()
	{
		return Offsets;
	}

	public void SetOffsets(float[] offsets)
	{
		Offsets = offsets;
	}

	public float[] GetWeights()
	{
		return Weights;
	}

	public void SetWeights(float[] weights)
	{
		Weights = weights;
	}

	/// <summary>
	/// Copies only the context, enabled flag, index and current color; CurrentColor is assigned by
	/// reference, so both states then hold the same Color5 object, and the table and bounds of the
	/// target are left alone.
	/// </summary>
	internal void CopyStateTo(ShadingState clone)
	{
		clone.Context = Context;
		clone.Enabled = Enabled;
		clone.Index = Index;
		clone.CurrentColor = CurrentColor;
	}

	public float GetScale()
	{
		return Scale;
	}

	public void SetScale(float scale)
	{
		Scale = scale;
	}

	public float GetBias()
	{
		return Bias;
	}

	public void SetBias(float bias)
	{
		Bias = bias;
	}

	public float[] GetKeys()
	{
		return Keys;
	}

	public void SetKeys(float[] keys)
	{
		Keys = keys;
	}

	public float[] GetValues()
	{
		return Values;
	}

	public void SetValues(float[] values)
	{
		Values = values;
	}

	public object Clone()
	{
		// The constructor carries over the passthrough flag and index; every other field is copied
		// after it.
		ShadingState clone = new ShadingState(IsPassthrough, Index);
		clone.Material = Material;
		// The table is copied through GetData, not Clone.
		clone.Shape = (ColorTableBase)Shape.GetData();
		clone.MinRed = MinRed;
		clone.MaxRed = MaxRed;
		clone.MinGreen = MinGreen;
		clone.MaxGreen = MaxGreen;
		clone.MinBlue = MinBlue;
		clone.MaxBlue = MaxBlue;
		clone.Repeat = Repeat;
		clone.Slot = Slot;
		clone.Binding = Binding;
		clone.Weight = Weight;
		// Each array is copied into a new array of the same length, so changes to the clone's
		// arrays do not reach the original; null arrays stay null.
		if (Samples != null)
		{
			clone.Samples = new float[Samples.Length];
			Array.Copy(Samples, clone.Samples, Samples.Length);
		}
		if (Offsets != null)
		{
			clone.Offsets = new float[Offsets.Length];
			Array.Copy(Offsets, clone.Offsets, Offsets.Length);
		}
		if (Weights != null)
		{
			clone.Weights = new float[Weights.Length];
			Array.Copy(Weights, clone.Weights, Weights.Length);
		}
		clone.Scale = Scale;
		clone.Bias = Bias;
		if (Keys != null)
		{
			clone.Keys = new float[Keys.Length];
			Array.Copy(Keys, clone.Keys, Keys.Length);
		}
		if (Values != null)
		{
			clone.Values = new float[Values.Length];
			Array.Copy(Values, clone.Values, Values.Length);
		}
		if (Pattern != null)
		{
			clone.Pattern = (ImageBlob2)Pattern.Clone();
		}
		clone.Anchor = Anchor;
		// Layers is copied only when it has elements; an empty array leaves the clone's Layers
		// null, and each layer is cloned one by one.
		if (Layers != null && Layers.Length != 0)
		{
			clone.Layers = new RawRecord[Layers.Length];
			int i = 0;
			foreach (RawRecord layer in Layers)
			{
				clone.Layers[i++] = (RawRecord)layer.Clone();
			}
		}
		clone.Depth = Depth;
		clone.Level = Level;
		clone.Source = Source;
		clone.PendingRed = PendingRed;
		clone.PendingGreen = PendingGreen;
		clone.PendingBlue = PendingBlue;
		clone.Context = Context;
		clone.Enabled = Enabled;
		if (CurrentColor != null)
		{
			clone.CurrentColor = (Color5)CurrentColor.Clone();
		}
		return clone;
	}

	public override int GetHashCode()
	{
		// Builds the hash in a fixed order with the 31-multiplier scheme starting at 1; null
		// references add 0, IsPassthrough adds 1231 or 1237, and Layers adds its array reference
		// hash rather than a hash of its contents.
		int prime = 31;
		int result = 1;
		result = prime * result + Slot;
		result = prime * result + Repeat;
		result = prime * result + (Pattern == null ? 0 : Pattern.GetHashCode());
		result = prime * result + Transform.GetHashCode();
		result = prime * result + Material.GetHashCode();
		result = prime * result + (Layers == null ? 0 : Layers.GetHashCode());
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)Weight);
		result = prime * result + Level;
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MaxRed);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MaxGreen);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MaxBlue);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MinRed);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MinGreen);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)MinBlue);
		result = prime * result + (Shape == null ? 0 : Shape.GetHashCode());
		result = prime * result + Binding.GetHashCode();
		result = prime * result + Anchor.GetHashCode();
		result = prime * result + Depth;
		result = prime * result + (IsPassthrough ? 1231 : 1237);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)Scale);
		result = prime * result + (int)BitConverter.Int64BitsToDouble((long)Bias);
		return result;
	}

	public override bool Equals(object obj)
	{
		// Same instance is equal, null is not, and the runtime types must match exactly.
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj == null)
		{
			return false;
		}
		if (GetType() != obj.GetType())
		{
			return false;
		}
		ShadingState other = (ShadingState)obj;
		// Transform and Shape are compared in every case; when this Shape is null the first Shape
		// check is skipped.
		if (Transform != other.Transform)
		{
			return false;
		}
		if (Shape != null && !Shape.Equals((object)other.Shape))
		{
			return false;
		}
		// The remaining fields are compared only when at least one side is not passthrough, so two
		// passthrough states with equal Transform and Shape are equal whatever their bounds,
		// pattern or layers.
		if (!IsPassthrough || !other.IsPassthrough)
		{
			if (Slot != other.Slot)
			{
				return false;
			}
			if (Repeat != other.Repeat)
			{
				return false;
			}
			if (Pattern != null && !Pattern.Equals((object)other.Pattern))
			{
				return false;
			}
			if (Material != other.Material)
			{
				return false;
			}
			// Array Equals compares references, so two states match here only when they hold the
			// same Layers array, or when this side's Layers is null.
			if (Layers != null && !Layers.Equals((object)other.Layers))
			{
				return false;
			}
			if ((int)BitConverter.Int64BitsToDouble((long)Weight) != (int)BitConverter.Int64BitsToDouble((long)other.Weight))
			{
				return false;
			}
			if (Level != other.Level)
			{
				return false;
			}
			if (MaxRed != other.MaxRed)
			{
				return false;
			}
			if (MaxGreen != other.MaxGreen)
			{
				return false;
			}
			if (MaxBlue != other.MaxBlue)
			{
				return false;
			}
			if (MinRed != other.MinRed)
			{
				return false;
			}
			if (MinGreen != other.MinGreen)
			{
				return false;
			}
			if (MinBlue != other.MinBlue)
			{
				return false;
			}
			// Unlike the earlier check, this one also rejects a null Shape on this side when the
			// other side has one.
			if (Shape == null)
			{
				if (other.Shape != null)
				{
					return false;
				}
			}
			else if (!Shape.Equals((object)other.Shape))
			{
				return false;
			}
			if (Binding != other.Binding)
			{
				return false;
			}
			if (Anchor != other.Anchor)
			{
				return false;
			}
			if (Depth != other.Depth)
			{
				return false;
			}
			if ((int)BitConverter.Int64BitsToDouble((long)Scale) != (int)BitConverter.Int64BitsToDouble((long)other.Scale))
			{
				return false;
			}
			if ((int)BitConverter.Int64BitsToDouble((long)Bias) != (int)BitConverter.Int64BitsToDouble((long)other.Bias))
			{
				return false;
			}
		}
		// Index, the pending channels, the current color, context, the enabled flag and the float
		// arrays take no part in the comparison.
		return true;
	}
}
