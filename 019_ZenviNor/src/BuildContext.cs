/*
 * Rasterizes an IfcImage's drawing nodes. GetPageBounds first runs InitializeDrawing, which takes
 * the render mode from CAD rasterization options or falls back to Solid. For the solid modes it
 * meshes the layer-filtered nodes with PolygonMeshConverter. In wireframe mode the bounds come
 * from the image's bounds calculator, and EnumerateCanvases yields one ShapeGroup per visible
 * node. Each node's items become shapes through evaluators chosen by item type, and touching paths
 * are then joined.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.ImageOptions;

internal sealed class BuildContext : RasterizationContextBase
{
	/// <summary>
	/// Set only by InitializeDrawing, which GetPageBounds runs; EnumerateCanvases branches on it,
	/// so its output depends on bounds having been queried first.
	/// </summary>
	private RenderMode3D renderMode;

	/// <summary>
	/// Looked up by the item's exact runtime type, so subclasses of these types are not matched and
	/// items of any other type are skipped.
	/// </summary>
	private readonly Dictionary<Type, ObserverEvaluator> evaluators = new Dictionary<Type, ObserverEvaluator>
	{
		{
			typeof(ArcGeometry5),
			new LinePathExtractor()
		},
		{
			typeof(PolygonEntity),
			new TextLayoutProcessor()
		},
		{
			typeof(LineSegment4),
			new EdgeBoundaryBuilder()
		}
	};

	public BuildContext(IfcImage image, FillMode fillMode)
		: base(null, image, fillMode)
	{
	}

	private IfcImage GetImage()
	{
		return (IfcImage)GetSourceImage();
	}

	private VisitableNode2 CollectNodes(IEnumerable<IDrawingNode> nodes, ObserverPoint observerPoint)
	{
		// Null under UseObjectColor, so BuildShape falls back to each node's own style; otherwise
		// one draw color applies to every node.
		ArgbColor3 itemColor = ((GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor) ? null : new ArgbColor3(GetRasterizationOptions().DrawColor.ToArgb()));
		List<string> layers = GetVisibleLayers();
		VisitableNode2 root = null;
		foreach (IDrawingNode item in nodes)
		{
			GetCancellationToken().ThrowIfCancellationRequested();
			if (layers == null || layers.Contains(item.GetTag()))
			{
				ShapeGroup shape = BuildShape(item, itemColor, observerPoint);
				if (shape != null)
				{
					// The root is created only for the first shape, so null comes back when no
					// node yields a shape.
					if (root == null)
					{
						root = new VisitableNode2();
					}
					root.AddChild(shape);
				}
			}
		}
		return root;
	}

	private ObserverPoint GetObserverPoint()
	{
		if (GetRasterizationOptions() != null)
		{
			return GetRasterizationOptions().ObserverPoint;
		}
		return new ObserverPoint();
	}

	private void InitializeDrawing()
	{
		if (GetOptions2() != null && GetOptions2().VectorRasterizationOptions != null && GetOptions2().VectorRasterizationOptions is CadRasterizationOptions)
		{
			renderMode = GetRasterizationOptions().RenderMode3D;
		}
		else
		{
			renderMode = RenderMode3D.Solid;
		}
		switch (renderMode)
		{
		// Wireframe and any other mode get an empty drawing; wireframe output is built node by
		// node in EnumerateCanvases instead.
		default:
			cpri = new DrawingGroup();
			break;
		case RenderMode3D.Solid:
			cpri = BuildDrawing(showEdges: false);
			break;
		case RenderMode3D.SolidWithEdges:
			cpri = BuildDrawing(showEdges: true);
			break;
		}
	}

	private List<string> GetVisibleLayers()
	{
		// A null or empty layer list both become null, which callers treat as no layer filter.
		if (GetRasterizationOptions().Layers != null && GetRasterizationOptions().Layers.Length != 0)
		{
			return new List<string>(GetRasterizationOptions().Layers);
		}
		return null;
	}

	private ShapeGroup BuildShape(IDrawingNode node, ArgbColor3 color, ObserverPoint observerPoint)
	{
		ShapeGroup shape = new ShapeGroup();
		// The pen has width 0 and uses the forced color, or the node's own style when no color is
		// forced.
		shape.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(color ?? node.GetStyle(), 0f));
		ShapeGroup group = shape;
		foreach (IRelatedItems item in node.GetItems())
		{
			evaluators.TryGetValue(item.GetType(), out var evaluator);
			if (evaluator != null)
			{
				NodeBase5 child = evaluator.Evaluate(item, this, observerPoint);
				if (child != null)
				{
					// A ShapeGroup result becomes the target for later children and is what gets
					// merged and returned, in place of the group started above.
					if (child is ShapeGroup childGroup)
					{
						group = childGroup;
					}
					else
					{
						group.AddChild(child);
					}
				}
			}
		}
		try
		{
			return MergePaths(group);
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			throw;
		}
	}

	/// <summary>
	/// Joins runs of consecutive PathGeometry3 children; groups with zero or one child come back as
	/// they are. Inside a run, a path made of one sequence that starts at the last point of the
	/// previous merged path has its other points appended in place to that path's last sequence.
	/// For example, (0,0,0),(1,1,0) followed by (1,1,0),(2,2,0) becomes one three-point sequence.
	/// Any non-path child ends the run.
	/// </summary>
	private ShapeGroup MergePaths(ShapeGroup source)
	{
		if (source.ChildCount() <= 1)
		{
			return source;
		}
		ShapeGroup shape = new ShapeGroup();
		shape.__na2028729eeacc9e341b77e27(source.GetPaint());
		shape.SetClip(source.GetClip());
		shape.__n1a9b0bd862eb76e6276ccbde(source.GetValue());
		shape.__n19e5a9addd6a0a6ef4851aa5(source.__n09ddfa621a3ff899c84a3726());
		ShapeGroup merged = shape;
		bool previousWasPath = false;
		for (int i = 0; i < source.ChildCount(); i++)
		{
			if (source[i] is PathGeometry3)
			{
				if (previousWasPath)
				{
					PathGeometry3 lastPath = (PathGeometry3)merged[merged.ChildCount() - 1];
					if (lastPath.ChildCount() != 0)
					{
						PointSequence3 lastSequence = (PointSequence3)lastPath[lastPath.ChildCount() - 1];
						Vector3D2 lastPoint = lastSequence.GetPoints()[lastSequence.GetPoints().Count - 1];
						PathGeometry3 nextPath = (PathGeometry3)source[i];
						// A following path with no sequences is neither merged nor added.
						if (nextPath.ChildCount() != 0)
						{
							PointSequence3 nextSequence = (PointSequence3)nextPath[nextPath.ChildCount() - 1];
							Vector3D2 firstPoint = nextSequence.GetPoints()[0];
							// When the next path is a single sequence whose first point equals the
							// last point of the previous path, its remaining points are appended.
							if (nextPath.ChildCount() == 1 && lastPoint.Equals(firstPoint))
							{
								for (int j = 1; j < nextSequence.GetPoints().Count; j++)
								{
									lastSequence.GetPoints().Add(nextSequence.GetPoints()[j]);
								}
							}
							else
							{
								// Once added as its own child, this path is the one that later
								// paths in the run are compared against.
								merged.AddChild(nextPath);
							}
						}
					}
					else
					{
						merged.AddChild(source[i]);
					}
					continue;
				}
				previousWasPath = true;
				merged.AddChild(source[i]);
			}
			else
			{
				merged.AddChild(source[i]);
				previousWasPath = false;
			}
		}
		return merged;
	}

	internal RenderMode3D GetRenderMode()
	{
		return renderMode;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmpty()
	{
		return true;
	}

	protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
	{
		InitializeDrawing();
		if (renderMode == RenderMode3D.Wireframe)
		{
			// Wireframe bounds come from the calculator returned by the image's gfpz, which is
			// given the cancellation token before it is queried.
			IfcBoundsCalculator calculator = GetImage().gfpz();
			calculator.SetCancellationToken(GetCancellationToken());
			float num = calculator.GetMinX();
			float num2 = calculator.GetMinY();
			float num3 = calculator.GetMinZ();
			float num4 = calculator.GetMaxX();
			float num5 = calculator.GetMaxY();
			float num6 = calculator.GetMaxZ();
			min = new Vector3D2(num, num2, num3);
			max = new Vector3D2(num4, num5, num6);
			return true;
		}
		return base.GetPageBounds(pageIndex, out min, out max);
	}

	internal DrawingGroup BuildDrawing(bool showEdges)
	{
		// When called from InitializeDrawing the mode is Solid or SolidWithEdges, so a new
		// ObserverPoint is used rather than the configured one.
		ObserverPoint observerPoint = ((renderMode != RenderMode3D.Wireframe) ? new ObserverPoint() : GetObserverPoint());
		VisitableNode2 root = CollectNodes(GetImage().gfpy(), observerPoint);
		if (root != null)
		{
			PolygonMeshConverter converter = new PolygonMeshConverter(GetCancellationToken(), showEdges);
			converter.Accept(root);
			return converter.GetDrawing();
		}
		return new DrawingGroup();
	}

	public override IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex)
	{
		if (renderMode != RenderMode3D.Wireframe)
		{
			yield return base.CreatePage(pageIndex)[0];
			yield break;
		}
		ObserverPoint observerPoint = GetObserverPoint();
		ArgbColor3 itemColor = ((GetRasterizationOptions().DrawType != CadDrawTypeMode.UseObjectColor) ? new ArgbColor3(GetRasterizationOptions().DrawColor.ToArgb()) : null);
		List<string> layers = GetVisibleLayers();
		// Yields lazily and checks for cancellation before each node; the color and layer rules
		// match CollectNodes.
		foreach (IDrawingNode item in GetImage().gfpy())
		{
			GetCancellationToken().ThrowIfCancellationRequested();
			if (layers == null || layers.Contains(item.GetTag()))
			{
				yield return BuildShape(item, itemColor, observerPoint);
			}
		}
	}

	internal override void __n51b57cacc4f362c6bf78da86(PenOptions penOptions)
	{
		DashPatternHelper.SetPenOptions(penOptions);
	}

	internal override bool __n55312f6eceb5ad9fd10f38e0(string value)
	{
		return true;
	}
}
