/*
 * Turns DWF pages into a tree of render nodes for the CAD rasterizer. GetPageBounds works out the
 * drawing extents and, for far-off pages, stores an offset; ApplyOffset later subtracts that
 * offset from every point of the converted geometry, so the bounds call should come before the
 * page's nodes are built. EnumerateCanvases filters the page entities by layer and visibility and
 * converts each one through its visitor. It may wrap each node in a clipping node built from the
 * camera clip or from the latest text entity. CreatePage collects these nodes under one page node.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Dwf.EModelInterface;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.ImageOptions;

internal sealed class DwfPageRenderer : CadPageRenderer
{
	/// <summary>
	/// Set to a ScaleFilter only when the watermark guard reports Limited or Expired; otherwise it
	/// keeps its prior value.
	/// </summary>
	internal CodecBase filter;

	/// <summary>
	/// Subtracted from every point by ApplyOffset; replaced on each GetPageBounds call.
	/// </summary>
	internal Vector3D2 offset = new Vector3D2();

	public DwfPageRenderer(Image image, FillMode fillMode)
		: base(image, fillMode)
	{
	}

	public override bool IsEmpty()
	{
		return true;
	}

	protected DwfImage GetDwfImage()
	{
		return (DwfImage)(object)GetSourceImage();
	}

	public override ValueTuple<SizeF, Margins, float> GetPageLayout(Image image, ImageOptionsBase options, IImageExporter exporter, int pageIndex)
	{
		CadRasterizationOptions rasterizationOptions = options.VectorRasterizationOptions as CadRasterizationOptions;
		// A per-page size applies only when the page name is a key in LayoutPageSizes; then the
		// scale is 1 and the options' margins are used, else the base layout is used.
		if (rasterizationOptions != null)
		{
			Dictionary<string, SizeF> layoutPageSizes = rasterizationOptions.LayoutPageSizes;
			DwfPage page = ((DwfImage)(object)image).Pages[pageIndex];
			if (layoutPageSizes.ContainsKey(page.Name))
			{
				return new ValueTuple<SizeF, Margins, float>(layoutPageSizes[page.Name], rasterizationOptions.Margins, 1f);
			}
		}
		return base.GetPageLayout(image, options, exporter, pageIndex);
	}

	internal TextLayout5 LoadResource(string name, string fontName, FontStyle3 style, string text)
	{
		if (GetDwfImage() != null)
		{
			return GetDwfImage().__n1a76a1637cef4ab3ea015016(name, fontName, style, text);
		}
		return null;
	}

	public override IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex)
	{
		// Null means no layer filter; an empty list hides every entity.
		List<int> visibleLayers = GetVisibleLayerNumbers(GetRasterizationOptions().Layers);
		VisitableNode2 overlay = null;
		IWatermarkable watermarkable = GetDwfImage().WatermarkGuardService as IWatermarkable;
		// The filter is built only for these two guard levels.
		if (watermarkable != null && (watermarkable.GetGuard() == GuardLevel.Limited || watermarkable.GetGuard() == GuardLevel.Expired))
		{
			filter = new ScaleFilter(GetDwfImage().Pages[pageIndex].fuoh());
		}
		DwfPageEModel eModelPage = GetDwfImage().Pages[pageIndex] as DwfPageEModel;
		// The camera clip overlay applies to all entities of the page until a text entity replaces
		// it.
		if (eModelPage != null && eModelPage.GetPageData() != null && eModelPage.ShouldApplyCameraClip())
		{
			overlay = new VisitableNode2();
			overlay.SetLabel(string.Concat(ResourceStrings2.GetString(-923304573), pageIndex.ToString()));
			ShapeGroup cameraClip = eModelPage.GetPageData().dlyk();
			ApplyOffset(cameraClip);
			overlay.SetNestedEntity(cameraClip);
		}
		int watermarkIndex = 0;
		DwfWhipDrawable[] entities = GetDwfImage().Pages[pageIndex].Entities;
		for (int i = 0; i < entities.Length; i++)
		{
			DwfWhipDrawable drawable = entities[i];
			// Cancellation is checked once per entity, before any conversion work.
			GetCancellationToken().ThrowIfCancellationRequested();
			if (!drawable.IsVisible || (visibleLayers != null && !visibleLayers.Contains(drawable.LayerIndex)))
			{
				continue;
			}
			DwfWhipViewPort viewPort = drawable as DwfWhipViewPort;
			// A viewport is swapped for the drawable fvaa returns, if any, before its visitor is
			// picked.
			if (viewPort != null && viewPort.fvaa() != null)
			{
				drawable = viewPort.fvaa();
			}
			IDwfDrawableVisitor converter = drawable.__n98fc402a73d39fc1e9a95b6b();
			if (converter == null)
			{
				continue;
			}
			foreach (NodeBase5 entity in converter.Convert(drawable, this))
			{
				// Points are moved in place, so a node passed here twice is shifted twice.
				ApplyOffset(entity as ContainerElement);
				// Each text entity bumps the counter and becomes the new overlay for itself and
				// every later entity on the page.
				if (converter is TextEntityCreator)
				{
					watermarkIndex++;
					overlay = new VisitableNode2();
					overlay.SetLabel(string.Concat(ResourceStrings2.GetString(-923304559), pageIndex.ToString(), ResourceStrings2.GetString(-923315047), watermarkIndex.ToString()));
					VisitableNode2 textNode = (VisitableNode2)(object)entity;
					overlay.SetNestedEntity(textNode.__n85d7affde94dbc39d11de3a6());
					overlay.SetCurrent(textNode.GetCurrent());
				}
				if (overlay != null && overlay.__n85d7affde94dbc39d11de3a6() != null)
				{
					VisitableNode2 wrapper = new VisitableNode2();
					wrapper.SetLabel(string.Concat(ResourceStrings2.GetString(-923304607), pageIndex.ToString(), ResourceStrings2.GetString(-923315047), watermarkIndex.ToString()));
					// Each wrapper gets its own clone of the overlay's nested entity, so wrappers
					// do not share one clip object.
					wrapper.SetNestedEntity(overlay.__n85d7affde94dbc39d11de3a6().Clone());
					wrapper.AddChild(entity);
					yield return wrapper;
				}
				else
				{
					yield return entity;
				}
			}
		}
	}

	protected override VisitableNode2 CreatePage(int pageIndex)
	{
		NodeBase5 node = default(NodeBase5);
		VisitableNode2 page = new VisitableNode2();
		foreach (NodeBase5 item in EnumerateCanvases(pageIndex))
		{
			node = item;
			page.AddChild(node);
		}
		return page;
	}

	internal void ApplyOffset(NodeBase5 node)
	{
		// Handles both null input and non-container casts from the caller.
		if (node == null)
		{
			return;
		}
		if (node is ContainerElement)
		{
			ContainerElement container = (ContainerElement)node;
			for (int i = 0; i < container.ChildCount(); i++)
			{
				ApplyOffset(container[i]);
			}
			// Clipped drawables also carry a nested entity that must move with their children.
			if (node is ClippedDrawable)
			{
				ClippedDrawable clipped = (ClippedDrawable)node;
				if (clipped.__n85d7affde94dbc39d11de3a6() != null)
				{
					ApplyOffset(clipped.__n85d7affde94dbc39d11de3a6());
				}
			}
		}
		if (node is PointSequence3)
		{
			foreach (Vector3D2 item in ((PointSequence3)node).GetPoints())
			{
				item.SetX(item.GetX() - offset.GetX());
				item.SetY(item.GetY() - offset.GetY());
			}
		}
	}

	protected override SizeF GetImageSize(Image image, CadRasterizationOptions options, int pageIndex)
	{
		// RenderToGraphicsBound is treated as true when no options are set.
		bool flag = true;
		if (GetOptions2() != null)
		{
			flag = GetOptions2().RenderToGraphicsBound;
		}
		if (flag && image is DwfImage dwfImage)
		{
			return new SizeF((float)dwfImage.fums(), (float)dwfImage.fumt(), (float)dwfImage.fumu());
		}
		return base.GetImageSize(image, options, pageIndex);
	}

	protected override bool GetPageBounds(int pageIndex, out Vector3D2 minPoint, out Vector3D2 maxPoint)
	{
		minPoint = new Vector3D2(GetDwfImage().Pages[pageIndex].MinPoint.X, GetDwfImage().Pages[pageIndex].MinPoint.Y);
		maxPoint = new Vector3D2(GetDwfImage().Pages[pageIndex].MaxPoint.X, GetDwfImage().Pages[pageIndex].MaxPoint.Y);
		bool flag = true;
		if (GetOptions2() != null)
		{
			flag = GetOptions2().RenderToGraphicsBound;
		}
		if (flag)
		{
			// With graphics bounds on, the bounds from fuog and fuof replace the page's stored min
			// and max points.
			minPoint = new Vector3D2(GetDwfImage().Pages[pageIndex].fuog().X, GetDwfImage().Pages[pageIndex].fuog().Y);
			maxPoint = new Vector3D2(GetDwfImage().Pages[pageIndex].fuof().X, GetDwfImage().Pages[pageIndex].fuof().Y);
		}
		offset = new Vector3D2();
		// Example: min (12000, 500), max (15000, 3000) gives offset (12000, 500), max (3000, 2500)
		// and min (0, 0).
		if (minPoint.GetX() > 10000.0 || minPoint.GetY() > 10000.0)
		{
			// The offset keeps a reference to this min point object; pages that are not moved
			// keep the zero offset set above.
			offset = minPoint;
			Vector3D2 obj = maxPoint;
			// maxPoint is changed in place here rather than replaced.
			obj.SetX(obj.GetX() - minPoint.GetX());
			Vector3D2 obj2 = maxPoint;
			obj2.SetY(obj2.GetY() - minPoint.GetY());
			minPoint = new Vector3D2();
		}
		return true;
	}

	private List<int> GetVisibleLayerNumbers(string[] layerNames)
	{
		if (layerNames == null || layerNames.Length == 0)
		{
			return null;
		}
		// Only layers that match the given names and are visible contribute their numbers; matched
		// hidden layers are dropped.
		List<DwfWhipLayer> layersByNames = GetDwfImage().Layers.GetLayersByNames(layerNames);
		List<int> list = new List<int>(layersByNames.Count);
		foreach (DwfWhipLayer item in layersByNames)
		{
			if (item.IsVisible)
			{
				list.Add(item.Number);
			}
		}
		return list;
	}

	internal override void __n51b57cacc4f362c6bf78da86(PenOptions penOptions)
	{
		DashPatternHelper.SetPenOptions(penOptions);
	}
}
