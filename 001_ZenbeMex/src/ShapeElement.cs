/*
 * Base for shape elements that carry an optional fill and effect set. CloneDeep duplicates those
 * two, and subclasses build their node via CreateNode.
 */
using System.Drawing.Drawing2D;

internal abstract class ShapeElement
{
	private FillStyle fill;

	private EffectSet effects;

	protected ShapeElement()
	{
	}

	/// <summary>
	/// MemberwiseClone copies every field shallowly, then fill and effects are replaced with their
	/// own clones. Null stays null, and fields added by subclasses remain shallow copies.
	/// </summary>
	internal ShapeElement CloneDeep()
	{
		ShapeElement clone = (ShapeElement)MemberwiseClone();
		if (fill != null)
		{
			clone.fill = fill.Clone();
		}
		if (effects != null)
		{
			clone.effects = effects.Clone();
		}
		return clone;
	}

	internal EffectSet GetEffects()
	{
		return effects;
	}

	internal void SetEffects(EffectSet value)
	{
		effects = value;
	}

	internal FillStyle GetFill()
	{
		return fill;
	}

	internal void SetFill(FillStyle value)
	{
		fill = value;
	}

	internal abstract NodeKind CreateNode();
}
