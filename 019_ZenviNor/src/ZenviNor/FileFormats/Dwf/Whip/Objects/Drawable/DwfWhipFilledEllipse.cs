/*
 * A filled ellipse that keeps all of its base ellipse's behavior; copying creates a fresh instance
 * and FillClone copies the state into it.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
	[ComVisible(false)]
	public class DwfWhipFilledEllipse : DwfWhipEllipse
	{
		internal override DwfWhipDrawable CreateCopy()
		{
			DwfWhipFilledEllipse dwfWhipFilledEllipse = new DwfWhipFilledEllipse();
			FillClone(dwfWhipFilledEllipse);
			return dwfWhipFilledEllipse;
		}
	}
}
