using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;
using SelneNo.ProgressManagement;

/// <summary>
/// Algorithm which uses GraphCut optimization method.
/// </summary>
internal sealed class AutoMaskingProcessor : AutoMaskingBase
{
	/// <summary>
	/// Constructor
	/// </summary>
	public AutoMaskingProcessor(RasterImage image, MaskingOptions settings, BinaryReader reader)
		: base(image, settings, true, reader)
	{
		// Restores the graph and seed mean in the same order Serialize writes them, after the base
		// state.
		graph = new FlowGraph(reader);
		meanCost = reader.ReadDouble();
	}

	/// <summary>
	/// GraphCut mask
	/// </summary>
	private FlowGraph graph;

	/// <summary>
	/// Mean cost of the seed pixels.
	/// </summary>
	private double meanCost;

	/// <summary>
	/// Hue value of the white color, used to normalize the costs.
	/// </summary>
	private static readonly double whiteLevel = ColorConverter.GetHue(Color.White);

	/// <summary>
	/// Write order must match the constructor's read order: base state, graph, then the mean cost.
	/// </summary>
	public override void Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		graph.Save(writer);
		writer.Write(meanCost);
	}

	public override void Process(IAsyncTaskState stateAp, bool isInitial)
	{
		// An initial run builds the graph and so takes one more progress step than an update run.
		bool init = isInitial;
		if (init)
		{
			stateAp.IncrementProgressMaxValue(5);
		}
		else
		{
			stateAp.IncrementProgressMaxValue(4);
		}

		stateAp.IndicateProgress(EventType.Initialization);

		var settings = GetAutoMaskingArgs();

		var tracker = new ProgressTracker();
		tracker.Step(ResourceStrings.GetString(-1713413940));

		var graphCutObjejctsArray = ComputeObjectsArray(settings, isInitial);
		if (isInitial)
		{
			ComputeGraphSize();

			tracker.Step(ResourceStrings.GetString(-1713413909));

			bool isFilledRectangles = settings.ObjectsRectangles != null && settings.ObjectsRectangles.Length > 0;
			if (isFilledRectangles)
			{
				FillGraphCutMask(graphCutObjejctsArray, settings.ObjectsRectangles);
			}
			else
			{
				FillGraphCutMask(graphCutObjejctsArray, null);
			}

			stateAp.IndicateProgress(EventType.PreProcessing);

			tracker.Step(ResourceStrings.GetString(-1713413998));
			CreateGraphEdges();
			stateAp.IndicateProgress(EventType.Processing);
		}
		else
		{
			tracker.Step(ResourceStrings.GetString(-1713413909));
			UpdateGraphWeights(graphCutObjejctsArray);
			stateAp.IndicateProgress(EventType.Processing);
		}

		tracker.Step(ResourceStrings.GetString(-1713413959));
		graph.Run(!isInitial);

		stateAp.IndicateProgress(EventType.RelativeProgress);

		tracker.Step(ResourceStrings.GetString(-1713413983));
		SetObjects(2);

		ComputeResult();
		stateAp.IndicateProgress(EventType.Finalization);
		tracker.Finish();
	}

	protected override double GetPixelValue(int x, int y)
	{
		var hue = ColorConverter.GetHue(Color.FromArgb(GetArgb(x, y)));
		return hue;
	}

	protected override void ReleaseManagedResources()
	{
		if (graph != null)
		{
			graph.Dispose();
		}

		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Computes the weight of an edge between two neighbor pixels.
	/// </summary>
	private static double ComputeEdgeWeight(double first, double second)
	{
		double difference = first - second;
		// Weight ranges from 5 up to 55 for equal values; a difference of 10 gives 5 + 50·e^-1,
		// about 23.4, so cuts prefer edges between dissimilar pixels.
		double weight = 5d + 50d * System.Math.Exp(-(difference * difference / 100d));
		return weight;
	}

	private void ComputeGraphSize()
	{
		var size = GetSize();
		int vertexCount = size.Width * size.Height;
		// Count of right and down neighbour pairs: for 4x3 pixels, 2·12 − 3 − 4 = 17 edges.
		int edgeCount = 2 * vertexCount - vertexCount / size.Width - vertexCount / size.Height;
		graph = new FlowGraph(vertexCount, edgeCount);
	}

	/// <summary>
	/// Collects the labels of the marked points.
	/// </summary>
	private Dictionary<long, int> ComputeObjectsArray(AutoMaskingArgs settings, bool isInitial)
	{
		var dictionary = new Dictionary<long, int>();
		if (settings.ObjectsPoints == null && settings.OrphanedPoints == null)
		{
			return dictionary;
		}

		if (settings.ObjectsPoints != null)
		{
			// Points beyond NumberOfObjects are ignored; group 0 is background and every later
			// group is object.
			int bound = System.Math.Min(settings.NumberOfObjects, settings.ObjectsPoints.Length);

			for (int n = 0; n < bound; n++)
			{
				// 0 - source background
				// 1 - source object
				int objValue = n > 0 ? 1 : 0;

				var objPoints = settings.ObjectsPoints[n];

				if (objPoints != null)
				{
					for (int i = 0; i < objPoints.Length; i++)
					{
						long l = objPoints[i].ToLong();

						// set the point value
						if (!dictionary.ContainsKey(l))
						{
							dictionary.Add(l, objValue);
						}
					}
				}
			}
		}
		// Orphaned points are only relabelled on update runs, and they override any seed label
		// with -1.
		if (!isInitial && settings.OrphanedPoints != null)
		{
			for (int n = 0; n < settings.OrphanedPoints.Length; n++)
			{
				dictionary[settings.OrphanedPoints[n].ToLong()] = -1;
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Computes the mean cost of the seed area and sets the terminal weights.
	/// </summary>
	/// <param name="graphCutObjejctsArray">Labels of the marked pixels: 1 - object, 0 - background, -1 - unknown.</param>
	/// <param name="rectangles">Seed rectangles, or null to use the image frame.</param>
	private void FillGraphCutMask(Dictionary<long, int> graphCutObjejctsArray, Rectangle[] rectangles)
	{
		// meanCost is reset here, so the mean is rebuilt from scratch on every initial run.
		Rectangle boundsRectangle = new Rectangle(Point.Empty, GetSize());
		PixelGrid imageGraphics = new PixelGrid(boundsRectangle);
		meanCost = 0;

		int weightsCounter = 0;

		if (rectangles == null)
		{
			// rectangle of full image
			var image_size = GetSize();
			int xMax = image_size.Width;
			// The last row is handled by the top and bottom loop, so the side loop stops before
			// it.
			int yMax = image_size.Height - 1;

			// top and bottom frame edges
			for (int x = 0; x < xMax; x++)
			{
				meanCost += GetDiffC(x, 0);
				meanCost += GetDiffC(x, GetSize().Height - 1);
				weightsCounter += 2;
			}

			// Corners are already counted by the top and bottom loop, so rows start at 1 and stop
			// before the last one.
			for (int y = 1; (y < yMax); y++)
			{
				meanCost += GetDiffC(0, y);
				meanCost += GetDiffC(GetSize().Width - 1, y);
				weightsCounter += 2;
			}
			// A 1-pixel-high image makes the side loop empty but still counts the frame, so the
			// divisor stays positive for a non-empty image.
			meanCost /= weightsCounter;

			SetTerminalWeights(graphCutObjejctsArray, imageGraphics);
		}
		else
		{
			var iterator = new PixelGrid();
			foreach (var r in rectangles)
			{
				var rectFixed = Rectangle.Intersect(r, boundsRectangle);
				iterator.Add(rectFixed);
				imageGraphics.AddRectangles(rectFixed);
			}

			using (var enumerator = imageGraphics.GetPointIterator())
			{
				while (enumerator.MoveNext())
				{
					var i = enumerator.X;
					int j = enumerator.Y;

					// Every pixel outside the seed rectangles is tied strongly to the background
					// terminal.
					graph.SetWeights(GetVertexIndex(i, j), 0.5f, 100000f, false);
					meanCost += GetDiffC(i, j);
					weightsCounter++;
				}
			}

			// If the rectangles cover the whole image, the counter stays zero, so the image frame
			// supplies the mean instead.
			if (weightsCounter == 0)
			{
				FillGraphCutMask(graphCutObjejctsArray, null);
				return;
			}

			meanCost /= weightsCounter;
			SetTerminalWeights(graphCutObjejctsArray, iterator);
		}
	}

	/// <summary>
	/// Updates the terminal weights of the marked points.
	/// </summary>
	/// <param name="graphCutObjejctsArray">Source data</param>
	private void UpdateGraphWeights(Dictionary<long, int> graphCutObjejctsArray)
	{
		foreach (var pair in graphCutObjejctsArray)
		{
			// Keys hold x in the upper 32 bits and y in the lower 32 bits.
			int point_x = (int)(pair.Key >> 32);
			int point_y = (int)(pair.Key & 0xFFFFFFFFL);
			int vIndex = GetVertexIndex(point_x, point_y);

			// Negative labels return the pixel to cost-based weights instead of fixed seed
			// weights.
			if (pair.Value < 0)
			{
				CreateEdgeToPointVertex(point_x, point_y, true);
			}
			else if (pair.Value == 0)
			{
				graph.SetWeights(GetVertexIndex(point_x, point_y), 0.5f, 100000f, false);
			}
			else
			{
				graph.SetWeights(GetVertexIndex(point_x, point_y), 100000f, 0.5f, false);
			}

			// Changed vertices are flagged so the incremental run started by Run(true) revisits
			// them.
			graph.MarkChanged(vIndex);
		}
	}

	/// <summary>
	/// Creates edges between neighbor graph lorrivans
	/// </summary>
	private void CreateGraphEdges()
	{
		var size = GetSize();
		// Every pixel is visited and linked to its left and top neighbours where they exist, so
		// each pair is added once.
		var area = new PixelGrid(new Rectangle(0, 0, size.Width, size.Height));
		using (var enumerator = area.GetPointIterator())
		{
			while (enumerator.MoveNext())
			{
				int index = GetVertexIndex(enumerator.X, enumerator.Y);
				double value = GetDiffC(enumerator.X, enumerator.Y);

				if (enumerator.X > 0)
				{
					int leftIndex = GetVertexIndex(enumerator.X - 1, enumerator.Y);
					double leftValue = GetDiffC(enumerator.X - 1, enumerator.Y);
					graph.AddEdge(index, leftIndex, (float)ComputeEdgeWeight(value, leftValue));
				}

				if (enumerator.Y > 0)
				{
					int topIndex = GetVertexIndex(enumerator.X, enumerator.Y - 1);
					double topValue = GetDiffC(enumerator.X, enumerator.Y - 1);
					graph.AddEdge(index, topIndex, (float)ComputeEdgeWeight(value, topValue));
				}
			}
		}
	}

	/// <summary>
	/// Sets the terminal weights of every pixel in the given area.
	/// </summary>
	/// <param name="graphCutObjejctsArray">Source data</param>
	/// <param name="area">Pixels to process</param>
	private void SetTerminalWeights(Dictionary<long, int> graphCutObjejctsArray, PixelGrid area)
	{
		using (var enumerator = area.GetPointIterator())
		{
			while (enumerator.MoveNext())
			{
				long key = enumerator.Current.ToLong();
				int point_x = (int)(key >> 32);
				int point_y = (int)(key & 0xFFFFFFFFL);

				int value;
				// Orphaned (-1) and unlabelled pixels both fall back to cost-based weights.
				if (graphCutObjejctsArray.TryGetValue(key, out value) && value >= 0)
				{
					if (value == 0)
					{
						graph.SetWeights(GetVertexIndex(point_x, point_y), 0.5f, 100000f, false);
					}
					else
					{
						graph.SetWeights(GetVertexIndex(point_x, point_y), 100000f, 0.5f, false);
					}
				}
				else
				{
					CreateEdgeToPointVertex(point_x, point_y, false);
				}
			}
		}
	}

	/// <summary>
	///  Set edge from point to terminal lorrivans.
	/// </summary>
	/// <param name="x"> Position of the point in the picture</param>
	/// <param name="y"> Position of the point in the picture</param>
	/// <param name="causedByFilter">Cause of this edge creation</param>
	private void CreateEdgeToPointVertex(int x, int y, bool causedByFilter)
	{
		// d is the cost's distance from the seed mean, scaled by the white hue; log(d) and log(1 −
		// d) are only finite for d strictly between 0 and 1.
		var d = (System.Math.Abs(GetDiffC(x, y) - meanCost) / whiteLevel);

		// Negative log-likelihoods with priors of 0.8 and 0.2: a larger d lowers the object weight
		// and raises the background weight.
		var objWeight = (float)(-System.Math.Log(d) - System.Math.Log(0.800000011920929));
		var bkgWeight = (float)(-System.Math.Log(1 - d) - System.Math.Log(0.19999998807907104));

		graph.SetWeights(GetVertexIndex(x, y), bkgWeight, objWeight, causedByFilter);
	}

	/// <summary>
	/// Point index in the vertex(graph) array
	/// </summary>
	/// <param name="i"> Position of the point in the picture</param>
	/// <param name="j"> Position of the point in the picture</param>
	/// <returns>Index of vertex(in graph)</returns>
	private int GetVertexIndex(int i, int j)
	{
		// Row-major index: in a 10-pixel-wide image, pixel (3,2) maps to 23.
		return j * GetSize().Width + i;
	}

	/// <summary>
	/// Marks the pixels that fall into the object part of the cut.
	/// </summary>
	private void ComputeResult()
	{
		int i, j;

		var imgR = new Rectangle(Point.Empty, GetSize());
		using (var iter = new PixelGrid(imgR).GetPointIterator())
		{
			while (iter.MoveNext())
			{
				i = iter.X;
				j = iter.Y;

				// White vertices end up on the object side of the cut and become mask value 1.
				if (graph.GetVertexColor(GetVertexIndex(i, j)) == FlowGraph.NodeLabel.White)
				{
					SetMask(i, j, 1);
				}
				else
				{
					SetMask(i, j, 0);
				}
			}
		}
	}
}
