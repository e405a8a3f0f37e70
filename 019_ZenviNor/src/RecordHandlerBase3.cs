/*
 * Draws recorded content through a RenderBridge. Visit resets the pen from the host bounds while
 * keeping the current target, and shows the world matrix. It then draws with the host transform
 * taken relative to that world matrix and dispatches an event. BuildResult maps a rectangle
 * through the bridge target.
 */
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Tga;
using ZenviNor.FileFormats.VisioDrawing.Core;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.Sources;
using ZenviNor.System.Drawing;
using ZenviNor.FileFormats.STL;
using ZenviNor.FileFormats.Svg;
using ZenviNor.FileFormats.GizModel;
using ZenviNor.FileFormats.SVG.Text;
using ZenviNor.FileFormats.Core.ProgressMonitoring;
using ZenviNor.Internal.Exif;


internal sealed class RecordHandlerBase3 : ElementVisitor5
{
    protected IntHolder2 Context;
    protected AffineMatrix8 Options;

	private void Visit(FileCacheKey a, RenderBridge b, DeviceContext c)
	{
		AffineMatrix8 g;
		StoreHandle i;
		AffineMatrix8 j;
		// The target is read before Commit and SetPen and set back afterwards, so the target after
		// this step is the one in place before it.
		g = b.GetTarget();
		b.Commit();
		b.SetPen(c.GetHostBounds().Clone());
		b.SetTarget(g);
		b.Show(c.BuildWorldMatrix());
		i = c.GetHostTransform().Clone();
		j = c.BuildWorldMatrix();
		j.Invert();
		i.Apply(j);
		RecordingHelper.Draw(b, i);
		EventDispatcher.Invoke(a, c);
	}

	protected internal static FloatRect BuildResult(IntRectangle a, DeviceContext b, RenderBridge c)
	{
		IntRectangle g;
		StoreHandle i;
		StoreHandle k;
		RenderBridge m;
		g = a;
		i = new StoreHandle(g);
		k = i;
		m = c;
		k.Apply(m.GetTarget());
		RenderBridge p;
		FloatRect r;
		p = c;
		r = i.Find(p);
		return r;
	}
}
