/*
 * Separates foreground from background with a graph cut in which each pixel is a solver node.
 * Border or rectangle pixels and seed points get fixed terminal weights. Other pixels get costs
 * from how far their weight lies from meanCost. Neighbors are linked with weights that shrink as
 * luminance differs. RunSegmentation builds the whole graph when buildGraph is true; otherwise it
 * only adds seed terminals to the existing solver before solving again. The solver and meanCost
 * are written after the base data and read back in that order, so a restored instance can take the
 * reuse path.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

namespace SelneNo;

internal sealed partial class GraphCutMasker : AutoMaskingFilter
{
	public GraphCutMasker(SelneNo.RasterImage image, MaskingOptions options, BinaryReader reader)
		: base(image, options, true, reader)
	{
		solver = new PathSolver(reader);
		meanCost = reader.ReadDouble();
	}

	static GraphCutMasker()
	{
		// sigma is the luminance of white, the divisor AddDataTerminal uses to scale a pixel's
		// distance from meanCost.
		sigma = MaskingHelper2.GetLuminance(Color.White);
	}

	public override void WriteTypeName(BinaryWriter writer)
	{
		base.WriteTypeName(writer);
		solver.WriteTo(writer);
		writer.Write(meanCost);
	}

	/// <summary>
	/// The progress maximum grows by 5 or 4, one for each IndicateProgress call on that path.
	/// </summary>
	public override void RunSegmentation(IAsyncTaskState taskState, bool buildGraph)
	{
		if (buildGraph)
		{
			taskState.IncrementProgressMaxValue(5);
		}
		else
		{
			taskState.IncrementProgressMaxValue(4);
		}
		taskState.IndicateProgress(EventType.Initialization);
		AutoMaskingArgs autoMaskingArgs = GetAutoMaskingArgs();
		StopwatchProfiler profiler = new StopwatchProfiler();
		profiler.StartSegment(StringDecoder.DecodeString(312911775));
		// Seeds are gathered first because both paths consult them: AddBoundaryTerminals passes
		// them to AddRegionTerminals, and AddSeedTerminals walks them directly.
		System.Collections.Generic.Dictionary<long, int> seeds = CollectSeedPoints(autoMaskingArgs, buildGraph);
		if (buildGraph)
		{
			// The solver must exist before terminals and edges are written into it.
			CreateSolver();
			profiler.StartSegment(StringDecoder.DecodeString(312911798));
			if (autoMaskingArgs.ObjectsRectangles != null && autoMaskingArgs.ObjectsRectangles.Length != 0)
			{
				AddBoundaryTerminals(seeds, autoMaskingArgs.ObjectsRectangles);
			}
			else
			{
				AddBoundaryTerminals(seeds, null);
			}
			taskState.IndicateProgress(EventType.PreProcessing);
			profiler.StartSegment(StringDecoder.DecodeString(312911681));
			AddNeighborEdges();
			taskState.IndicateProgress(EventType.Processing);
		}
		else
		{
			profiler.StartSegment(StringDecoder.DecodeString(312911798));
			AddSeedTerminals(seeds);
			taskState.IndicateProgress(EventType.Processing);
		}
		profiler.StartSegment(StringDecoder.DecodeString(312911720));
		solver.Solve(!buildGraph);
		taskState.IndicateProgress(EventType.RelativeProgress);
		profiler.StartSegment(StringDecoder.DecodeString(312911728));
		// ApplyLabels then writes 1 or 0 to every pixel of the image.
		ResetMask(2);
		ApplyLabels();
		taskState.IndicateProgress(EventType.Finalization);
		profiler.RecordSegment();
	}

	protected override double ComputeWeight(int x, int y)
	{
		return MaskingHelper2.GetLuminance(Color.FromArgb(GetPixelArgb(x, y)));
	}

	protected override void ReleaseManagedResources()
	{
		if (solver != null)
		{
			solver.Dispose();
		}
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// The weight is 55 for equal values and falls toward 5 as they differ; a difference of 10
	/// gives 5 + 50 * e^-1, about 23.4.
	/// </summary>
	private static double ComputeEdgeWeight(double first, double second)
	{
		double difference = first - second;
		return 5.0 + 50.0 * Math.Exp(-(difference * difference / 100.0));
	}

	private void CreateSolver()
	{
		int nodeCount = GetImageSize().Width * GetImageSize().Height;
		// Counts 4-neighbor edges as (W-1)*H horizontal plus W*(H-1) vertical, which equals 2N - H
		// - W; for a 4x3 image this is 24 - 3 - 4 = 17.
		int edgeCount = 2 * nodeCount - nodeCount / GetImageSize().Width - nodeCount / GetImageSize().Height;
		solver = new PathSolver(nodeCount, edgeCount);
	}

	/// <summary>
	/// Maps packed point keys to labels. The first object's points get 0 and later objects' points
	/// get 1; a point already present keeps its first label. Orphaned points are set to -1,
	/// overriding earlier labels, only when the graph is reused. With neither list present the
	/// dictionary comes back empty.
	/// </summary>
	private System.Collections.Generic.Dictionary<long, int> CollectSeedPoints(AutoMaskingArgs args, bool buildGraph)
	{
		System.Collections.Generic.Dictionary<long, int> seeds = new System.Collections.Generic.Dictionary<long, int>();
		if (args.ObjectsPoints == null)
		{
			if (args.OrphanedPoints == null)
			{
				return seeds;
			}
		}
		if (args.ObjectsPoints != null)
		{
			int objectCount = Math.Min(args.NumberOfObjects, args.ObjectsPoints.Length);
			for (int i = 0; i < objectCount; i++)
			{
				int label = ((i > 0) ? 1 : 0);
				Point[] points = args.ObjectsPoints[i];
				if (points != null)
				{
					for (int j = 0; j < points.Length; j++)
					{
						long key = points[j].ToLong();
						if (!seeds.ContainsKey(key))
						{
							seeds.Add(key, label);
						}
					}
				}
			}
		}
		if (!buildGraph && args.OrphanedPoints != null)
		{
			for (int k = 0; k < args.OrphanedPoints.Length; k++)
			{
				seeds[args.OrphanedPoints[k].ToLong()] = -1;
			}
		}
		return seeds;
	}

	/// <summary>
	/// Sets meanCost and the terminals for the full build. Without rectangles, meanCost is the
	/// average weight of the border pixels (8 of them for a 3x3 image), and every pixel goes
	/// through AddRegionTerminals. With rectangles, each one is clipped to the image. Pixels
	/// outside all of them are pinned with the label-0 seed weights and averaged into meanCost, and
	/// only the inside region goes through AddRegionTerminals.
	/// </summary>
	private void AddBoundaryTerminals(System.Collections.Generic.Dictionary<long, int> seeds, Rectangle[] rectangles)
	{
		int count = 0;
		Rectangle imageBounds = new Rectangle(Point.Empty, GetImageSize());
		RectangleRegion outsideRegion = new RectangleRegion(imageBounds);
		meanCost = 0.0;
		if (rectangles == null)
		{
			for (int x = 0; x < GetImageSize().Width; x++)
			{
				meanCost += GetWeight(x, 0);
				meanCost += GetWeight(x, GetImageSize().Height - 1);
				count += 2;
			}
			for (int y = 1; y < GetImageSize().Height - 1; y++)
			{
				meanCost += GetWeight(0, y);
				meanCost += GetWeight(GetImageSize().Width - 1, y);
				count += 2;
			}
			meanCost /= count;
			AddRegionTerminals(seeds, outsideRegion);
			return;
		}
		RectangleRegion insideRegion = new RectangleRegion();
		Rectangle[] array = rectangles;
		foreach (Rectangle rectangle in array)
		{
			Rectangle clipped = Rectangle.Intersect(rectangle, imageBounds);
			insideRegion.AddRectangle(clipped);
			outsideRegion.RemoveRectangle(clipped);
		}
		using (IPointCursor cursor = outsideRegion.CreateRectangleEnumerator())
		{
			while (cursor.MoveNext())
			{
				int x = cursor.GetCurrentX();
				int y = cursor.GetCurrentY();
				solver.AdjustEdge(GetNodeIndex(x, y), 0.5f, 100000f, false);
				meanCost += GetWeight(x, y);
				count++;
			}
		}
		if (count == 0)
		{
			// The rectangles cover the whole image, so the image border supplies meanCost.
			AddBoundaryTerminals(seeds, null);
			return;
		}
		meanCost /= count;
		AddRegionTerminals(seeds, insideRegion);
	}

	/// <summary>
	/// On the reuse path, x is the upper 32 bits of the key and y the lower 32. Orphaned points
	/// (-1) get data-driven costs, label 0 gets (0.5, 100000) and label 1 gets the mirrored pair.
	/// Each seed node is then activated.
	/// </summary>
	private void AddSeedTerminals(System.Collections.Generic.Dictionary<long, int> seeds)
	{
		foreach (System.Collections.Generic.KeyValuePair<long, int> seed in seeds)
		{
			int x = (int)(seed.Key >> 32);
			int y = (int)(seed.Key & 0xFFFFFFFFL);
			int node = GetNodeIndex(x, y);
			if (seed.Value < 0)
			{
				AddDataTerminal(x, y, true);
			}
			else if (seed.Value == 0)
			{
				solver.AdjustEdge(GetNodeIndex(x, y), 0.5f, 100000f, false);
			}
			else
			{
				solver.AdjustEdge(GetNodeIndex(x, y), 100000f, 0.5f, false);
			}
			solver.ActivateNode(node);
		}
	}

	private void AddNeighborEdges()
	{
		// Every pixel is visited and linked to its left and top neighbors where they exist. Each
		// 4-neighbor edge is therefore added exactly once.
		RectangleRegion region = new RectangleRegion(new Rectangle(0, 0, GetImageSize().Width, GetImageSize().Height));
		using IPointCursor cursor = region.CreateRectangleEnumerator();
		while (cursor.MoveNext())
		{
			int node = GetNodeIndex(cursor.GetCurrentX(), cursor.GetCurrentY());
			double weight = GetWeight(cursor.GetCurrentX(), cursor.GetCurrentY());
			if (cursor.GetCurrentX() > 0)
			{
				int leftNode = GetNodeIndex(cursor.GetCurrentX() - 1, cursor.GetCurrentY());
				double leftWeight = GetWeight(cursor.GetCurrentX() - 1, cursor.GetCurrentY());
				solver.AddConstraint(node, leftNode, (float)ComputeEdgeWeight(weight, leftWeight));
			}
			if (cursor.GetCurrentY() > 0)
			{
				int topNode = GetNodeIndex(cursor.GetCurrentX(), cursor.GetCurrentY() - 1);
				double topWeight = GetWeight(cursor.GetCurrentX(), cursor.GetCurrentY() - 1);
				solver.AddConstraint(node, topNode, (float)ComputeEdgeWeight(weight, topWeight));
			}
		}
	}

	private void AddRegionTerminals(System.Collections.Generic.Dictionary<long, int> seeds, RectangleRegion region)
	{
		using IPointCursor cursor = region.CreateRectangleEnumerator();
		while (cursor.MoveNext())
		{
			Point point = cursor.Current;
			long key = point.ToLong();
			int x = (int)(key >> 32);
			int y = (int)(key & 0xFFFFFFFFL);
			// Pixels with no seed, or with an orphan label, get costs from AddDataTerminal without
			// activation; seeded pixels get the fixed strong pair for their label.
			if (!seeds.TryGetValue(key, out var label) || label < 0)
			{
				AddDataTerminal(x, y, false);
			}
			else if (label == 0)
			{
				solver.AdjustEdge(GetNodeIndex(x, y), 0.5f, 100000f, false);
			}
			else
			{
				solver.AdjustEdge(GetNodeIndex(x, y), 100000f, 0.5f, false);
			}
		}
	}

	private void AddDataTerminal(int x, int y, bool activate)
	{
		// For a probability of 0.5, backgroundCost is -ln 0.5 - ln 0.8, about 0.92, and
		// foregroundCost is -ln 0.5 - ln 0.2, about 2.30.
		double probability = Math.Abs(GetWeight(x, y) - meanCost) / sigma;
		float backgroundCost = (float)(0.0 - Math.Log(probability) - Math.Log(0.800000011920929));
		float foregroundCost = (float)(0.0 - Math.Log(1.0 - probability) - Math.Log(0.19999998807907104));
		solver.AdjustEdge(GetNodeIndex(x, y), foregroundCost, backgroundCost, activate);
	}

	/// <summary>
	/// The index is row-major: (2, 1) in a 4-wide image is node 6.
	/// </summary>
	private int GetNodeIndex(int x, int y)
	{
		return x + y * GetImageSize().Width;
	}

	private void ApplyLabels()
	{
		RectangleRegion region = new RectangleRegion(new Rectangle(Point.Empty, GetImageSize()));
		using (IPointCursor cursor = region.CreateRectangleEnumerator())
		{
			while (cursor.MoveNext())
			{
				int node = GetNodeIndex(cursor.GetCurrentX(), cursor.GetCurrentY());
				// Nodes the solver leaves in the Source state become 1; every other node becomes
				// 0.
				if (solver.GetNodeState(node) == PathSolver.NodeState.Source)
				{
					SetMaskValue(cursor.GetCurrentX(), cursor.GetCurrentY(), 1);
				}
				else
				{
					SetMaskValue(cursor.GetCurrentX(), cursor.GetCurrentY(), 0);
				}
			}
		}
	}
}
