/*
 * Groups several small handlers used by the format readers. A CGM text handler turns a Text
 * command either into a shape group or into points that enlarge the renderer's bounds. A U3D
 * material block stores four RGB triples and two weights and serializes them in one fixed order. A
 * float-array cache hands out dense indices for arrays with equal contents, under a lock. The rest
 * are a DWF attribute holder, IFC factories that return a new instance on each call, and a TIFF
 * frame that opens its image streams lazily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class CgmTextCommandHandler : CgmCommandBase
{
	/// <summary>
	/// Declares a single entry, the graphical primitive class with the value 4.
	/// </summary>
	public override Dictionary<ClassCode, int> ClassCodeCounts()
	{
		return new Dictionary<ClassCode, int> { 
		{
			ClassCode.GraphicalPrimitiveElements,
			4
		} };
	}

	/// <summary>
	/// Only Text commands are handled, and any other command gives null.
	/// </summary>
	public override ShapeGroup ProcessCommand(Command physicalCommand, CgmRenderer context, bool transform)
	{
		if (!(physicalCommand is Text text))
		{
			return null;
		}
		return ProcessCommand(text, context, transform);
	}

	/// <summary>
	/// The colour is black unless rasterization options exist and ask for object colour, in which
	/// case the state's colour is used. The font size is read from the state before the empty-text
	/// check, and the text width is measured only to offset right-aligned text.
	/// </summary>
	private ShapeGroup ProcessCommand(Text text, CgmRenderer context, bool transform)
	{
		ArgbColor3 color = ArgbColor3.Black;
		if (context.GetRasterizationOptions() != null && context.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor)
		{
			color = context.GetState().etfy();
		}
		string text2 = TextHelpers2.envc(text.Text);
		// Three accented capitals become '*' and '^' becomes a degree sign, so "45^" is drawn as
		// "45°".
		text2 = text2.Replace('\u00c9', '*').Replace('\u00c8', '*').Replace('\u00d8', '*').Replace('^', '\u00b0');
		double num = context.GetState().etfq();
		// Emptiness is tested after normalization, so text that normalizes to nothing produces no
		// shapes.
		if (string.IsNullOrEmpty(text2))
		{
			return null;
		}
		TextLayout5 layout = TextGeometryHelper.ResolveTextFormat(context, ResourceStrings2.GetString(-923316577), text2);
		TextFont2 font = new TextFont2((float)num, layout.GetOptions(), layout);
		double num2 = TextGeometryHelper.ComputeTextWidth(context, font, font, text2, (float)num, false);
		double num3 = 0.0;
		// The offsets stay zero except for right and top alignment: with a measured width of 40
		// and right alignment num3 is -40, and with a size of 12 and top alignment num4 is -12.
		if (context.GetState().etfm() == HorizontalAlignmentType.RIGHT)
		{
			num3 = 0.0 - num2;
		}
		double num4 = 0.0;
		if (context.GetState().etfo() == VerticalAlignmentType.TOP)
		{
			num4 = 0.0 - num;
		}
		Matrix4 state = CreateState(context);
		// Matrix products depend on order, so the factors must stay in this sequence; the Z
		// rotation uses the angle from the state.
		Matrix4 matrix = Matrix4.Translation(1.0, -1.0, 1.0) * state * Matrix4.Scaling(num3, num4, 0.0) * Matrix4.Scaling(text.Position.X, text.Position.Y, 0.0) * Matrix4.RotationZ(context.GetState().etfs()) * Matrix4.Translation(1f, 1.0, 1.0);
		string text3 = ResourceStrings2.GetString(-923316577);
		// With transform false the text is built as shapes. With transform true it is only
		// measured: its points widen the renderer's bounds and null is returned.
		if (!transform)
		{
			return TextGeometryHelper.ccnp(context, new TransformEntry(color, 0f), text3, text2, num, matrix, true);
		}
		List<Vector3D2> collection = TextGeometryHelper.ccnq(context, text3, text2, num, true, matrix);
		context.ExpandBounds(collection);
		return null;
	}
}

/// <summary>
/// Holds a U3D material resource: a name in the base field deoa, a base index, four colours and two
/// weights.
/// </summary>
internal sealed class FillColorState : TreeNode9
{
	private uint baseIndex;

	private Vector3F startColor;

	private Vector3F midColor;

	private Vector3F endColor;

	private Vector3F accentColor;

	private float firstWeight;

	private float secondWeight;

	public FillColorState(U3dScene scene)
		: base(scene)
	{
		SetInfo(U3dBlockType.ResourceMaterialU3D);
	}

	public uint GetBaseIndex()
	{
		return baseIndex;
	}

	public void SetBaseIndex(uint value)
	{
		baseIndex = value;
	}

	public Vector3F GetStartColor()
	{
		return startColor;
	}

	public void SetStartColor(Vector3F value)
	{
		startColor = value;
	}

	public Vector3F GetMidColor()
	{
		return midColor;
	}

	public void SetMidColor(Vector3F value)
	{
		midColor = value;
	}

	public Vector3F GetEndColor()
	{
		return endColor;
	}

	public void SetEndColor(Vector3F value)
	{
		endColor = value;
	}

	public Vector3F GetAccentColor()
	{
		return accentColor;
	}

	public void SetAccentColor(Vector3F value)
	{
		accentColor = value;
	}

	public float GetFirstWeight()
	{
		return firstWeight;
	}

	public void SetFirstWeight(float value)
	{
		firstWeight = value;
	}

	public float GetSecondWeight()
	{
		return secondWeight;
	}

	public void SetSecondWeight(float value)
	{
		secondWeight = value;
	}

	/// <summary>
	/// Reads the fields in this order: the string, the uint, then the R, G, B floats of the start,
	/// mid, end and accent colours, then the two weights. BuildCore must write exactly the same
	/// sequence, or every later field is shifted on a round trip.
	/// </summary>
	protected override void WriteCore(ArithmeticBitReader ioContext)
	{
		ioContext.ReadString(out deoa);
		ioContext.ReadUInt32(out baseIndex);
		ioContext.ReadSingle(out var num);
		ioContext.ReadSingle(out var num2);
		ioContext.ReadSingle(out var num3);
		SetStartColor(new Vector3F(num, num2, num3));
		ioContext.ReadSingle(out num);
		ioContext.ReadSingle(out num2);
		ioContext.ReadSingle(out num3);
		SetMidColor(new Vector3F(num, num2, num3));
		ioContext.ReadSingle(out num);
		ioContext.ReadSingle(out num2);
		ioContext.ReadSingle(out num3);
		SetEndColor(new Vector3F(num, num2, num3));
		ioContext.ReadSingle(out num);
		ioContext.ReadSingle(out num2);
		ioContext.ReadSingle(out num3);
		SetAccentColor(new Vector3F(num, num2, num3));
		ioContext.ReadSingle(out firstWeight);
		ioContext.ReadSingle(out secondWeight);
	}

	/// <summary>
	/// Writes the string, the uint and fourteen floats, in the same order that WriteCore reads
	/// them.
	/// </summary>
	protected override void BuildCore(RangeEncoder gradContext)
	{
		gradContext.WriteString(deoa);
		gradContext.WriteUInt32(baseIndex);
		gradContext.WriteSingle(GetStartColor().R);
		gradContext.WriteSingle(GetStartColor().G);
		gradContext.WriteSingle(GetStartColor().B);
		gradContext.WriteSingle(GetMidColor().R);
		gradContext.WriteSingle(GetMidColor().G);
		gradContext.WriteSingle(GetMidColor().B);
		gradContext.WriteSingle(GetEndColor().R);
		gradContext.WriteSingle(GetEndColor().G);
		gradContext.WriteSingle(GetEndColor().B);
		gradContext.WriteSingle(GetAccentColor().R);
		gradContext.WriteSingle(GetAccentColor().G);
		gradContext.WriteSingle(GetAccentColor().B);
		gradContext.WriteSingle(GetFirstWeight());
		gradContext.WriteSingle(GetSecondWeight());
	}

	public override string ToString()
	{
		// Only the name, the mid colour and the second weight appear in the text.
		return string.Format(ResourceStrings2.GetString(-923423276), GetName(), GetMidColor().X, GetMidColor().Y, GetMidColor().Z, GetSecondWeight());
	}
}

/// <summary>
/// Maps float arrays to integer indices through three dictionaries kept in step: index to key, key
/// to index, and key to stored array. Every access takes syncRoot, so the three are never seen half
/// updated.
/// </summary>
internal sealed class FloatArrayCache : IDisposable
{
	private readonly Dictionary<int, string> indexToKey;

	private readonly Dictionary<string, int> keyToIndex;

	private readonly Dictionary<string, float[]> keyToValues;

	private bool disposed;

	private readonly object syncRoot = new object();

	internal FloatArrayCache()
	{
		indexToKey = new Dictionary<int, string>();
		keyToIndex = new Dictionary<string, int>();
		keyToValues = new Dictionary<string, float[]>();
	}

	/// <summary>
	/// An index out of range gives null instead of throwing.
	/// </summary>
	internal float[] this[int index]
	{
		get
		{
			float[] result = null;
			lock (syncRoot)
			{
				if (index >= 0 && index < indexToKey.Count)
				{
					string key = indexToKey[index];
					if (keyToValues.ContainsKey(key))
					{
						result = keyToValues[key];
					}
				}
			}
			return result;
		}
	}

	public void Dispose()
	{
		ReleaseResources(isDisposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The key is folded element by element: the previous key plus the element's invariant text is
	/// replaced by the hash code of that string, so [1.5, 2] gives the text of hash(hash("1.5") +
	/// "2"). Arrays with equal contents get the same key and the index that was assigned first, and
	/// only the first array instance is stored. A null array returns -1.
	/// </summary>
	internal int AddOrGetIndex(float[] parameter)
	{
		int result = -1;
		if (parameter == null)
		{
			return result;
		}
		lock (syncRoot)
		{
			string text = string.Empty;
			float[] array = parameter;
			for (int i = 0; i < array.Length; i++)
			{
				float num = array[i];
				text += num.ToString(CultureInfo.InvariantCulture);
				text = text.GetHashCode().ToString(CultureInfo.InvariantCulture);
			}
			if (keyToIndex.ContainsKey(text))
			{
				result = keyToIndex[text];
				return result;
			}
			// The new index equals the current count, so indices run 0, 1, 2 without gaps. Entries
			// are removed only by ClearEntries, which restarts the numbering at 0.
			int count = indexToKey.Count;
			indexToKey.Add(count, text);
			keyToIndex.Add(text, count);
			keyToValues.Add(text, parameter);
			result = count;
		}
		return result;
	}

	internal void ClearEntries()
	{
		lock (syncRoot)
		{
			indexToKey.Clear();
			keyToIndex.Clear();
			keyToValues.Clear();
		}
	}

	/// <summary>
	/// The disposed flag makes repeat calls do nothing; with isDisposing false only the flag is
	/// set.
	/// </summary>
	protected void ReleaseResources(bool isDisposing)
	{
		if (!disposed)
		{
			if (isDisposing)
			{
				ClearEntries();
			}
			disposed = true;
		}
	}
}

/// <summary>
/// Holds a DWF attribute's index, key, value and enabled flag. The setters are private, so the
/// values are fixed after construction, and the three-argument constructor leaves the attribute
/// disabled.
/// </summary>
internal sealed class DwfWhipResourceAttribute : DwfWhipAttribute
{
	private int index;

	private DwfString key;

	private DwfString value;

	private bool enabled;

	public DwfWhipResourceAttribute(int index, DwfString key, DwfString value, bool enabled)
	{
		SetIndex(index);
		SetKey(key);
		SetValue(value);
		SetEnabled(enabled);
	}

	public DwfWhipResourceAttribute(int index, DwfString key, DwfString value)
	{
		SetIndex(index);
		SetKey(key);
		SetValue(value);
		SetEnabled(false);
	}

	public int GetIndex()
	{
		return index;
	}

	private void SetIndex(int newIndex)
	{
		index = newIndex;
	}

	public DwfString GetKey()
	{
		return key;
	}

	private void SetKey(DwfString newKey)
	{
		key = newKey;
	}

	public DwfString GetValue()
	{
		return value;
	}

	private void SetValue(DwfString newValue)
	{
		value = newValue;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	private void SetEnabled(bool newEnabled)
	{
		enabled = newEnabled;
	}
}

/// <summary>
/// Each factory here returns a fresh instance of one IFC entity or type on every call.
/// </summary>
internal sealed class FuelProperties2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFuelProperties2X3();
	}
}

internal sealed class WarpingMomentMeasure2X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcWarpingMomentMeasure2X3();
	}
}

internal sealed class AccelerationMeasure2X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcAccelerationMeasure2X3();
	}
}

internal sealed class ActionRequest2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcActionRequest2X3();
	}
}

internal sealed class DynamicViscosityMeasure2X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDynamicViscosityMeasure2X3();
	}
}

internal sealed class ElectricTimeControlType2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElectricTimeControlType2X3();
	}
}

internal sealed class LinearMomentMeasure4X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLinearMomentMeasure4X3();
	}
}

internal sealed class AppliedValueSelect4X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcAppliedValueSelect4X3();
	}
}

internal sealed class ModulusOfSubgradeReactionMeasure4Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcModulusOfSubgradeReactionMeasure4();
	}
}

/// <summary>
/// A TIFF frame that renders a requested region. The image streams are opened on the first
/// SetBounds and reused after that.
/// </summary>
internal sealed class TiffTileRenderer2 : TiffFrameBase2
{
	private readonly RenderOptions6 options;

	private readonly IRenderOptions2 renderOptions;

	private TiffImageStreams streams;

	public TiffTileRenderer2(TiffStreamReader reader, long offset, TiffTagSet tags, RenderOptions6 options, IRenderOptions2 renderOptions)
		: base(reader, offset, tags)
	{
		this.options = options;
		this.renderOptions = renderOptions;
	}

	public override void SetBounds(Rectangle bounds)
	{
		if (streams == null)
		{
			streams = TiffImageStreams.Open(Owner, Reader, DataOffset);
		}
		// Both option objects given to the constructor are passed on with every region.
		streams.GetReader().__n65e748f6ab4c4ca69ea6f46b(bounds, options, renderOptions);
	}

	/// <summary>
	/// Returns 4 whatever the bounds.
	/// </summary>
	public override ulong MeasureArea()
	{
		return 4uL;
	}

	protected override void ReleaseManagedResources()
	{
		// Clearing the field after Dispose means a second release does nothing, and a later
		// SetBounds opens new streams.
		if (streams != null)
		{
			streams.Dispose();
			streams = null;
		}
		base.ReleaseManagedResources();
	}
}
