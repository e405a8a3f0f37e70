/*
 * A single change: label, change type, style changes, description, index, and two rectangles,
 * Bounds and SourceBounds. Every member except the label and the description has a setter.
 */
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IStyledChange
{
	string Label();

	ChangeType ChangeKind();

	void SetChangeKind(ChangeType changeKind);

	StyleChangeInfo[] StyleChanges();

	void SetStyleChanges(StyleChangeInfo[] styleChanges);

	string Description();

	RectangleF Bounds();

	void SetBounds(RectangleF bounds);

	int Index();

	void SetIndex(int index);

	RectangleF SourceBounds();

	void SetSourceBounds(RectangleF bounds);
}
