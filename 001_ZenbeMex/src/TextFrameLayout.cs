/*
 * Base for layouts that produce elements for a text frame. Layout stores its inputs and derives
 * optional spacing and indents on the instance, then hands off to the abstract EnumerateBlocks,
 * which a subclass implements by reading those values through the protected getters. Apart from
 * the indent, only Layout can set these values. Because they live on the instance, a second Layout
 * call replaces them for any enumeration that is still running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using ZenbeMex;

internal abstract class TextFrameLayout : NodeVisitor
{
	private float indent;

	private float spacing;

	private PropertyBag4 properties;

	private RectangleF bounds;

	private float? spaceBefore;

	private float? spaceAfter;

	private float? leftIndent;

	private float? rightIndent;

	private readonly ILayoutSource owner;

	private readonly LayoutOptions8 context;

	internal TextFrameLayout(ILayoutSource owner, LayoutOptions8 context)
	{
		this.owner = owner;
		this.context = context;
	}

	protected float GetIndent()
	{
		return this.indent;
	}

	protected void SetIndent(float value)
	{
		this.indent = value;
	}

	protected float GetSpacing()
	{
		return this.spacing;
	}

	private void SetSpacing(float value)
	{
		this.spacing = value;
	}

	protected PropertyBag4 GetProperties()
	{
		return this.properties;
	}

	private void SetProperties(PropertyBag4 value)
	{
		this.properties = value;
	}

	protected RectangleF GetBounds()
	{
		return this.bounds;
	}

	private void SetBounds(RectangleF value)
	{
		this.bounds = value;
	}

	protected float? GetSpaceBefore()
	{
		return this.spaceBefore;
	}

	private void SetSpaceBefore(float? value)
	{
		this.spaceBefore = value;
	}

	protected float? GetSpaceAfter()
	{
		return this.spaceAfter;
	}

	private void SetSpaceAfter(float? value)
	{
		this.spaceAfter = value;
	}

	protected float? GetLeftIndent()
	{
		return this.leftIndent;
	}

	private void SetLeftIndent(float? value)
	{
		this.leftIndent = value;
	}

	protected float? GetRightIndent()
	{
		return this.rightIndent;
	}

	private void SetRightIndent(float? value)
	{
		this.rightIndent = value;
	}

	protected ILayoutSource GetOwner()
	{
		return this.owner;
	}

	protected LayoutOptions8 GetContext()
	{
		return this.context;
	}

	public IEnumerable<LayoutElement3> Layout(LayoutContext8 layoutContext, float indent, float spacing, PropertyBag4 properties, RectangleF bounds)
	{
		this.SetIndent(indent);
		this.SetSpacing(spacing);
		this.SetProperties(properties);
		this.SetBounds(bounds);
		// The space before is set only when the property bag exists and contains Top. Otherwise it
		// stays null.
		this.SetSpaceBefore((properties == null || !properties.Contains(PropertyKey.Top)) ? null : new float?((float)properties[PropertyKey.Top]));
		// A RectangleF is empty when its width or height is zero or less. A non-empty bounds takes
		// priority, and its Left, Right and Width are stored without consulting the property bag.
		if (!bounds.IsEmpty)
		{
			this.SetSpaceAfter(new float?(bounds.Left));
			this.SetLeftIndent(new float?(bounds.Right));
			this.SetRightIndent(new float?(bounds.Width));
		}
		else if (properties != null)
		{
			this.SetSpaceAfter((!properties.Contains(PropertyKey.Left)) ? null : new float?((float)properties[PropertyKey.Left]));
			this.SetRightIndent((!properties.Contains(PropertyKey.Width)) ? null : new float?((float)properties[PropertyKey.Width]));
			// The left indent needs both Right and Width and is computed as Width minus Right.
			// Width 100 and Right 30 give 70, and if either key is missing the result is null.
			this.SetLeftIndent((!properties.Contains(PropertyKey.Right) || !properties.Contains(PropertyKey.Width)) ? null : new float?(((float)properties[PropertyKey.Width] - (float)properties[PropertyKey.Right])));
		}
		else
		{
			this.SetSpaceAfter(null);
			this.SetLeftIndent(null);
			this.SetRightIndent(null);
		}
		// Returns the subclass's sequence directly. Iterator-based subclasses read the stored
		// values only as the caller enumerates.
		return this.EnumerateBlocks(layoutContext);
	}

	protected abstract IEnumerable<LayoutElement3> EnumerateBlocks(LayoutContext8 layoutContext);
}
