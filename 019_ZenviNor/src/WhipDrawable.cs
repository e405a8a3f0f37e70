/*
 * Ties a DWF drawable to a DwfTextFactory renderer and to visitor dispatch. CreateCopy builds a
 * new instance from the same drawable source, then FillClone copies the remaining state.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
internal sealed class WhipDrawable : WhipDrawableBase
{
	internal override IDwfDrawableVisitor CreateRenderer()
	{
		return new DwfTextFactory();
	}
	internal override void Dispatch(WhipVisitor owner)
	{
		// A null visitor is ignored rather than throwing.
		if (owner != null)
		{
			owner.Visit(this);
		}
	}
	internal override global::ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateCopy()
	{
		WhipDrawable copy = new WhipDrawable(GetDrawableSource());
		FillClone(copy);
		return copy;
	}
}
