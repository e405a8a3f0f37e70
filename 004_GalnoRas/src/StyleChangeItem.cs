/*
 * Defines an abstract change item whose subclasses supply labels, bounds, children and style data,
 * while this class stores the index and area itself. CaptureStyles saves the current change kind
 * and style-change array. ApplyStyles later restores both and writes each recorded NewValue onto
 * Element() by reflection, matching on property name, so a capture has to come before an apply for
 * anything to be restored.
 */
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal abstract class StyleChangeItem : IStyledChange
{
	private int index;

	private RectangleF area;

	private ChangeType savedChangeKind;

	private StyleChangeInfo[] savedStyleChanges;

	public abstract string Label();

	public abstract ChangeType ChangeKind();

	public abstract void SetChangeKind(ChangeType value);

	public abstract string Text();

	public abstract RectangleF Bounds();

	public abstract void SetBounds(RectangleF value);

	public abstract StyleChangeInfo[] StyleChanges();

	public abstract void SetStyleChanges(StyleChangeInfo[] value);

	internal abstract object Target();

	internal abstract List<IStyledChange> Children();

	internal abstract void Children(List<IStyledChange> value);

	internal abstract void ReplaceChildren(List<IStyledChange> value);

	internal abstract string Key();

	internal abstract void Key(string value);

	internal abstract List<string> Tags();

	internal abstract void Tags(List<string> value);

	internal abstract int Level();

	internal abstract void Level(int value);

	internal abstract IComparisonStyle2 Element();

	internal abstract void Element(IComparisonStyle2 value);

	public int Index()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public RectangleF Area()
	{
		return area;
	}

	public void SetArea(RectangleF value)
	{
		area = value;
	}

	internal void CaptureStyles()
	{
		savedChangeKind = ChangeKind();
		// A null array leaves whatever array was saved earlier in place.
		if (StyleChanges() != null)
		{
			savedStyleChanges = StyleChanges();
		}
	}

	internal void ApplyStyles()
	{
		SetChangeKind(savedChangeKind);
		if (savedStyleChanges != null)
		{
			SetStyleChanges(savedStyleChanges);
			foreach (StyleChangeInfo styleChangeInfo in StyleChanges())
			{
				// A property name that the element's type does not have is skipped.
				Element().GetType().GetProperty(styleChangeInfo.PropertyName)?.GetSetMethod().Invoke(Element(), new object[] { styleChangeInfo.NewValue });
			}
			// Clearing the array means a second apply restores only the change kind.
			savedStyleChanges = null;
		}
	}
}
