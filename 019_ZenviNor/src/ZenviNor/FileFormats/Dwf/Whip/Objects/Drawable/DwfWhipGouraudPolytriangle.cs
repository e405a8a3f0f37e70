/*
 * A Gouraud point set whose drawing primitive comes from a DwfWhipPointSetBuilder instead of a
 * converter; CreateCopy makes a fresh instance and FillClone copies the colors.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
	[ComVisible(false)]
	public class DwfWhipGouraudPolytriangle : DwfWhipGouraudPointSet
	{
		internal override IDwfDrawableVisitor CreatePrimitive()
		{
			return new DwfWhipPointSetBuilder();
		}

		internal override DwfWhipDrawable CreateCopy()
		{
			DwfWhipGouraudPolytriangle dwfWhipGouraudPolytriangle = new DwfWhipGouraudPolytriangle();
			FillClone(dwfWhipGouraudPolytriangle);
			return dwfWhipGouraudPolytriangle;
		}
	}
}
