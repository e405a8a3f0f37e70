using System;

/// <summary>
/// Base class for an element that gets a unique identifier from its context.
/// </summary>
internal abstract class AdjustmentLayerBase
{
	/// <summary>
	/// The owning context.
	/// </summary>
	protected RenderContext3 layer;

	/// <summary>
	/// The description of this element.
	/// </summary>
	protected string description;

	/// <summary>
	/// The identifier of this element.
	/// </summary>
	private readonly int index;

	/// <summary>
	/// Writes this element.
	/// </summary>
	/// <param name="writer">The writer.</param>
	[AutoporterFlag(true)]
	public abstract void ApplyTo(ImageResourceWriter writer);

	/// <summary>
	/// Initializes a new instance of the <see cref="AdjustmentLayerBase"/> class.
	/// </summary>
	/// <param name="context">The owning context.</param>
	protected AdjustmentLayerBase(RenderContext3 context)
	{
		layer = context;
		// Each element takes its identifier from the context once at construction, so construction
		// order fixes the numbering.
		index = context.NextId();
		// Only elements with a kind get a description; a derived class reporting no kind leaves it
		// null.
		if (HasKind())
		{
			description = BuildDescription();
		}
	}

	internal RenderContext3 GetLayer()
	{
		return layer;
	}

	internal int GetLayerIndex()
	{
		return index;
	}

	internal string DescribeIndex()
	{
		return string.Format(StringTable.DecodeString(2109712852), index);
	}

	internal bool HasKind()
	{
		return !(GetKind() == clf.None);
	}

	internal string GetDescription()
	{
		return description;
	}

	internal virtual clf GetKind()
	{
		return clf.None;
	}

	protected virtual string BuildDescription()
	{
		if (!HasKind())
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109712838));
		}

		if (description != null)
		{
			return description;
		}

		// The number is one more than the resources of this kind already counted in the header, so
		// the first gets 1.
		return string.Format(
			StringTable.DecodeString(2109712640),
			PageResourceRegistry.GetResourcePrefix(GetKind()),
			layer.GetHeader().CountResources(GetKind()) + 1);
	}

	protected EtpWriterFactory GetSelectionMask()
	{
		// Returns null when the option is off, so callers must handle a missing mask.
		if (!layer.GetOptions().arzl())
		{
			return null;
		}

		return layer.GetImageData().aflo(GetLayerIndex(), 0);
	}
}
