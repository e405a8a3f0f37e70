/*
 * Exports a page through a subclass's Paint. ExportPage may put in new render settings for sized
 * elements, notifies the image's owner, builds a renderer and notifies the owner again. It then
 * trims the output area to the image bounds and calls Paint. GetDefaultAlignment gives the
 * renderer's fill mode, which is Output unless overridden.
 */
using System.IO;
using ZenviNor;

internal abstract class TextPainterBase : ImageExporter4
	{
		protected abstract void Paint(ImageExporter4.PageInfo page, ToleranceValue renderer, Stream stream, ImageBase options, Rectangle area);
		protected virtual FillMode GetDefaultAlignment()
		{
			return FillMode.Output;
		}
		protected override void ExportPage(ImageExporter4.PageInfo page, CadRasterImage2 image, Stream stream, ImageBase options, Rectangle area, Rectangle bounds)
		{
			if (GetSource() is SizedElementBase || image is SizedElementBase)
			{
				// This is an exact type test, so a loader of a RenderSettings2 subclass is kept as
				// it is.
				if (options.GetLoader() == null || options.GetLoader().GetType() == typeof(RenderSettings2))
				{
					options = options.Clone();
					// The settings use a white background at the image's DPI. The source's data
					// source is tried first, and the image's is used when the source returns null.
					RenderSettings2 settings = (RenderSettings2)GetSource().CreateDataSource(new object[] { Color.White, image.GetDpiX(), image.GetDpiY() });
					if (settings == null)
					{
						settings = (RenderSettings2)image.CreateDataSource(new object[] { Color.White, image.GetDpiX(), image.GetDpiY() });
					}
					if (options.GetLoader() != null)
					{
						// Any existing loader settings are copied into the new settings before
						// they replace the loader.
						options.GetLoader().CopyTo(settings);
					}
					options.SetLoader(settings);
				}
			}
			PaintBackground(page, image);
			ToleranceValue renderer = image.CreateRenderer(options, GetDefaultAlignment(), bounds);
			PaintForeground(page, image);
			// Negative overflow means the image ends inside the area. Image right 800 and area
			// right 1000 give -200, which shrinks the width by 200; the area is never enlarged.
			int overflowX = image.GetBounds().Right - area.Right;
			int overflowY = image.GetBounds().Bottom - area.Bottom;
			if (overflowX < 0)
			{
				area.Width += overflowX;
			}
			if (overflowY < 0)
			{
				area.Height += overflowY;
			}
			Paint(page, renderer, stream, options, area);
		}
		protected void PaintBackground(ImageExporter4.PageInfo page, CadRasterImage2 image)
		{
			if (image.GetOwner() is CompositeItem)
			{
				((CompositeItem)image.GetOwner()).RaiseChanged(page.GetOrdinal(), image);
			}
			else if (image.GetOwner() is CompositeLayer)
			{
				((CompositeLayer)image.GetOwner()).RaiseChanged(page.GetOrdinal(), image);
			}
		}
		protected void PaintForeground(ImageExporter4.PageInfo page, CadRasterImage2 image)
		{
			if (image.GetOwner() is CompositeItem)
			{
				((CompositeItem)image.GetOwner()).DisposeChild(page.GetOrdinal(), image);
			}
			else if (image.GetOwner() is CompositeLayer)
			{
				((CompositeLayer)image.GetOwner()).DisposeChild(page.GetOrdinal(), image);
			}
		}
	}
