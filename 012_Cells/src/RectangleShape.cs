/*
 * Supplies ShapeBase3 with a GraphicsPath that holds exactly the given bounds; each call returns a
 * new path, which the caller must dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;

internal sealed class RectangleShape : ShapeBase3
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(bounds);
		return graphicsPath;
	}
}
