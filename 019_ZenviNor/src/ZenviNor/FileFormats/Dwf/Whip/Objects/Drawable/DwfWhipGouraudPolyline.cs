/*
 * A Gouraud point set that is drawn through a PointSetConverter created with false; copies keep
 * the inherited colors through FillClone.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
	[ComVisible(false)]
	public class DwfWhipGouraudPolyline : DwfWhipGouraudPointSet
	{
		internal override IDwfDrawableVisitor CreatePrimitive()
		{
			return new PointSetConverter(false);
		}

		internal override DwfWhipDrawable CreateCopy()
		{
			DwfWhipGouraudPolyline dwfWhipGouraudPolyline = new DwfWhipGouraudPolyline();
			FillClone(dwfWhipGouraudPolyline);
			return dwfWhipGouraudPolyline;
		}
	}
}
