/*
 * Segments an image into objects seeded by the points in the masking arguments, using
 * level-by-level flooding over a per-pixel gradient. ComputeGradient gives each pixel its largest
 * color-metric difference to its four neighbours and widens the qit..qiu range.
 * ProcessMaskWithProgress walks that range in 50 steps. At each level, MarkCellsUpToHeight and
 * PropagateLabels grow existing labels into newly reached pixels, and LabelNewGroups starts a new
 * label for each component still unreached. Labels touching a seed point become tied to that
 * object, AssignGroupsToObjects sends the remaining labels to the nearest object, and each pixel's
 * object index is written through wdv.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking.Options;

internal sealed partial class AutoMaskGenerator : MaskingOperation
{
    /// <summary>
    /// Starting qit at MaxValue and qiu at MinValue lets the first ComputeGradient result replace
    /// both, so they end as the smallest and largest gradient seen.
    /// </summary>
    public AutoMaskGenerator(RasterImage image, MaskingOptions options)
		:base(image, options, true)
    {
		qit = double.MaxValue;
		qiu = double.MinValue;
	}

	public override void WriteBinary(BinaryWriter stream)
    {
        const string Message = "This method is not supported by the algorithm.";
        throw new NotSupportedException(Message);
    }

    public override void ProcessMaskWithProgress(IAsyncTaskState state, bool isShowProgress)
    {
		// Two progress units are reserved to match the two IndicateProgress calls, one before
		// flooding and one before the result is written.
		state.IncrementProgressMaxValue(2);
		state.IndicateProgress(SelneNo.ProgressManagement.EventType.RelativeProgress);

		double currentHeight;
		IList<LabeledPixel> allQueue;
		PixelQueue queue;
		Dictionary<int, int> objectsByEdges;
		List<LabeledPixel> groups;
		Dictionary<Point, int> objectPoints;
		Dictionary<int, int> objects;


		// The qit..qiu range read below only covers gradients computed before this point.
		AutoMaskingArgs objectsList = araz();
		// Step divides the gradient range into 50 levels; if min equals max a single level covers
		// every pixel.
		double height = (qiu - qit) / 50;
		if (height == 0)
			height = double.PositiveInfinity;

		// The level loops stop at the first pixel whose arba value exceeds the level, so allQueue
		// must be in ascending arba order, the order ValueComparer defines.
		allQueue = qiw();
		queue = new PixelQueue();
		groups = new List<LabeledPixel>();
		int numObjects;
		// n and k are the allQueue positions where MarkCellsUpToHeight and LabelNewGroups resume
		// at the next level; j is the last label handed out, so new labels start at 1.
		int j = 0, k = 0, n = 0;
		objectPoints = BuildObjectPointMap(objectsList, out numObjects);
		objectsByEdges = new Dictionary<int, int>();
		
		// Example: qit 0 and qiu 100 give a step of 2 and levels 0, 2, ..., 100.
		for (currentHeight = qit; currentHeight <= qiu; currentHeight += height)
		{
			MarkCellsUpToHeight(currentHeight, allQueue, queue, ref n);

			foreach (LabeledPixel elem in PropagateLabels(queue))
				LinkGroupToObject(elem, objectPoints, objectsByEdges);

			foreach (LabeledPixel group in LabelNewGroups(currentHeight, allQueue, groups, queue, ref k, ref j))
				LinkGroupToObject(group, objectPoints, objectsByEdges);
		}
		objects = AssignGroupsToObjects(groups, numObjects, objectsByEdges);
		wdq(numObjects);

		foreach (LabeledPixel item in allQueue)
		{
			if (objects.ContainsKey(item.cwwf()))
				wdv(item.cwwb(), item.cwwd(), objects[item.cwwf()]);
			else
				wdv(item.cwwb(), item.cwwd(), 0);
		}

		state.IndicateProgress(SelneNo.ProgressManagement.EventType.RelativeProgress);
		MaskResultWriter.btnv(allQueue);
	}

	/// <summary>
	/// Example: value 10 with left neighbour 4 and right neighbour 13 gives max(6, 3) = 6; a 1x1
	/// image has no neighbours and gives 0.
	/// </summary>
	protected override double ComputeGradient(int x, int y){

	double value =
		ColorMetric.ceqi(Color.FromArgb(abck(x, y)));

	double dif, dif1; dif = 0;

	if (x > 0)
		{
			dif1 = 
				Math.Abs(value - ColorMetric.ceqi(Color.FromArgb(abck(x - 1, y))));
			if (dif1 > dif)
				dif = dif1;
		}

	if (x < abcg().Width - 1)
		{
			dif1 = 
				Math.Abs(value - ColorMetric.ceqi(Color.FromArgb(abck(x + 1, y))));
			if (dif1 > dif)
				dif = dif1;
		}

	if (y > 0)
		{
		dif1 = 
			Math.Abs(value - ColorMetric.ceqi(Color.FromArgb(abck(x, y - 1))));
		if (dif1 > dif)
			dif = dif1;
		}

	if (y < abcg().Height - 1)
		{
		dif1 = 
			Math.Abs(value - ColorMetric.ceqi(Color.FromArgb(abck(x, y + 1))));
		if (dif1 > dif)
			dif = dif1;
		}

	// Each call widens the range that ProcessMaskWithProgress divides into levels.
	if (qit > dif)
		qit = dif;

	if (qiu < dif)
		qiu = dif;

	return dif;
}

	/// <summary>
	/// The first seeded pixel found for a label decides its object; later seeds of other objects in
	/// the same label are ignored.
	/// </summary>
	private void LinkGroupToObject(LabeledPixel group,
		Dictionary<Point, int> objectPoints,
		Dictionary<int, int> objectsByEdges)
	{
		if (objectPoints.ContainsKey(new Point(group.cwwb(), group.cwwd())))
		{
			if (!objectsByEdges.ContainsKey(group.cwwf()))
				objectsByEdges.Add(group.cwwf(), objectPoints[new Point(group.cwwb(), group.cwwd())]);
		}
	}

	/// <summary>
	/// Marks the pixels of this level with label 0 or below as -2, and queues at distance 1 those
	/// touching a pixel with a label of 0 or more.
	/// </summary>
	private void MarkCellsUpToHeight(double height, 
		IList<LabeledPixel> allQueue,
		PixelQueue queue,
		ref int i)
	{
		for (int n = i; n < allQueue.Count; n++)
		{
			LabeledPixel cellTop = allQueue[n];

			if (arba(cellTop.cwwb(), cellTop.cwwd()) > height)
			{
				i = n;
				break;
			}

			if (cellTop.cwwf() <= 0)
				cellTop.cwwg(-2);

			var listt = cellTop.cwwj();
			foreach (var item in listt)
			{
				if (item.cwwf() >= 0)
				{
					// One labeled neighbour is enough, and the break keeps the pixel from being
					// queued twice.
					cellTop.cwwi(1);
					queue.Enqueue(cellTop);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Breadth-first growth of labels into the queued -2 pixels, with iter as the ring distance;
	/// returns the pixels that took a positive label.
	/// </summary>
	private List<LabeledPixel> PropagateLabels(PixelQueue queue)
	{
		List<LabeledPixel> groups;
		LabeledPixel cell;
		int iter;

		groups = new List<LabeledPixel>();
		iter = 1;
		// A sentinel ends each distance ring; dequeuing one with nothing behind it means every
		// queued pixel has been handled.
		queue.EnqueueSentinel();
		while (true)
		{
			cell = queue.Dequeue();
			if (cell.cwwf() == -3)
			{
				if (queue.IsEmpty())
					break;
				queue.EnqueueSentinel();
				iter++;
				cell = queue.Dequeue();
			}
			foreach (LabeledPixel neighbor in cell.cwwj())
			{
				// The first neighbour within iter that carries a label of 0 or more fixes this
				// pixel's label: a positive label joins that basin, and 0 makes the pixel a
				// divide.
				if (neighbor.cwwh() <= iter && neighbor.cwwf() >= 0)
				{
					if (neighbor.cwwf() > 0)
					{
						if (cell.cwwf() == -2)
						{
							cell.cwwg(neighbor.cwwf());
							groups.Add(cell);
						}
					}
					else
					{
						if (cell.cwwf() == -2)
							cell.cwwg(0);
					}
				}
				else
				{
					// Unvisited -2 neighbours join the next ring at distance iter + 1.
					if (neighbor.cwwf() == -2 && neighbor.cwwh() == 0)
					{
						neighbor.cwwi(iter + 1);
						queue.Enqueue(neighbor);
					}
				}
			}
		}
		return groups;
	}

	/// <summary>
	/// Relies on the queue being empty, as PropagateLabels leaves it, so the flood fill only sees
	/// this seed's pixels.
	/// </summary>
	private List<LabeledPixel> LabelNewGroups(double height, 
		IList<LabeledPixel> allQueue,
		List<LabeledPixel> groups,
		PixelQueue queue,
		ref int i,
		ref int j)
	{
		LabeledPixel cell;
		List<LabeledPixel> extendQueue;

		extendQueue = new List<LabeledPixel>();

		for (int n = i; n < allQueue.Count; n++)
		{
			cell = allQueue[n];
			if (arba(cell.cwwb(), cell.cwwd()) > height)
			{
				i = n;
				break;
			}
				
			cell.cwwi(0);

			if (cell.cwwf() == -2)
			{
				j = j + 1;
				cell.cwwg(j);
				extendQueue.Add(cell);
				queue.Enqueue(cell);
				// Only the seed goes into groups, so each label appears there exactly once.
				groups.Add(cell);
				while (!queue.IsEmpty())
				{
					var dequ = queue.Dequeue();
					var neighbors = dequ.cwwj();
					foreach (LabeledPixel neighbor in neighbors)
					{
						// Labeling before enqueueing keeps each pixel from being queued twice.
						if (neighbor.cwwf() == -2)
						{
							neighbor.cwwg(j);
							extendQueue.Add(neighbor);
							queue.Enqueue(neighbor);
						}
					}
				}
			}

		}
		return extendQueue;
	}

	/// <summary>
	/// Null entries are skipped, and a point listed under two objects keeps the first. Example:
	/// NumberOfObjects 3 with 2 point arrays gives numObjects 2.
	/// </summary>
	private Dictionary<Point, int> BuildObjectPointMap(AutoMaskingArgs objectsList, out int numObjects)
	{
		Dictionary<Point, int> groups = new Dictionary<Point, int>();

		if (objectsList.ObjectsPoints == null)
		{
			numObjects = 0;
			return groups;
		}

		numObjects = Math.Min(objectsList.NumberOfObjects, objectsList.ObjectsPoints.Length);
		for (int i = 0; i < numObjects; i++)
		{
			Point[] point = objectsList.ObjectsPoints[i];
			if (point != null)
			{
				foreach (Point p in point)
				{
					if (!groups.ContainsKey(p))
						groups.Add(p, i);
				}
			}
		}
		return groups;
	}

	/// <summary>
	/// Unlinked labels go to the object with the smallest qjc value, with ties going to the lower
	/// index; dick.Add cannot see a duplicate because groups holds one seed per label.
	/// </summary>
	private Dictionary<int, int> AssignGroupsToObjects(List<LabeledPixel> groups, 
		int numObjectes,
		Dictionary<int, int> keyPointer)
	{
		List<LabeledPixel>[] keyGroups = new List<LabeledPixel>[numObjectes];
		List<LabeledPixel>[] del = new List<LabeledPixel>[numObjectes];
		for (int i = 0; i < del.Length; i++)
		{
			keyGroups[i] = new List<LabeledPixel>();
			del[i] = new List<LabeledPixel>();
		}

		List<LabeledPixel> unseparatedGroups = new List<LabeledPixel>();
		foreach (LabeledPixel elem in groups)
		{
			if (keyPointer.ContainsKey(elem.cwwf()))
				keyGroups[keyPointer[elem.cwwf()]].Add(elem);
			else
				unseparatedGroups.Add(elem);
		}

		foreach (LabeledPixel elem in unseparatedGroups)
		{
			double distfromUnsepToKey = double.MaxValue;
			int ik = 0;
			for (int i = 0; i < keyGroups.Length; i++)
			{
				double dist = qjc(keyGroups[i], elem);
				if (distfromUnsepToKey > dist)
				{
					distfromUnsepToKey = dist;
					ik = i;
				}
			}
			// With no objects, ik stays 0 and this check drops the label.
			if (ik < del.Length)
				del[ik].Add(elem);
		}

		var dick = new Dictionary<int, int>();
		for (int i = 0; i < keyGroups.Length; i++)
		{
			foreach (LabeledPixel item in del[i])
			{
				dick.Add(item.cwwf(), i);
			}
			foreach (LabeledPixel elem in keyGroups[i])
			{
				dick.Add(elem.cwwf(), i);
			}
		}

		return dick;

	}

	/// <summary>
	/// Example: pixels 3 and 4 apart give a spatial distance of 5; a red difference of 12 adds 12,
	/// giving 17.
	/// </summary>
	private double ComputeDistance(LabeledPixel a, 
		LabeledPixel b)
	{
		int width = a.cwwb() - b.cwwb();
		int height = a.cwwd() - b.cwwd();

		double coordinateDistance = Math.Sqrt(width * width + height * height);

		Color aColor = Color.FromArgb(abck(a.cwwb(), a.cwwd()));
		Color bColor = Color.FromArgb(abck(b.cwwb(), b.cwwd()));

		int RDiff = aColor.R - bColor.R;
		int GDiff = aColor.G - bColor.G;
		int BDiff = aColor.B - bColor.B;

		double colorDistance = Math.Sqrt((RDiff * RDiff) + (GDiff * GDiff) + (BDiff * BDiff)) + coordinateDistance;
		return colorDistance;
	}

	private sealed class ValueComparer : IComparer
	{
		public ValueComparer(AutoMaskGenerator owner) { this.owner = owner; }

		internal readonly AutoMaskGenerator owner;
		IComparer<double> valueComparer = Comparer<double>.Default;
		public int Compare(object x, object y)
		{
			LabeledPixel first = (LabeledPixel)x;
			LabeledPixel second = (LabeledPixel)y;
			return valueComparer.Compare(owner.arba(first.cwwb(), first.cwwd()), owner.arba(second.cwwb(), second.cwwd()));
		}
	}

	/// <summary>
	/// origin and owner must be set before Measure is called.
	/// </summary>
	sealed class PixelDistanceHelper
	{
		internal double Measure(LabeledPixel x) { return owner.ComputeDistance(origin, x); }

		public LabeledPixel origin;
		public AutoMaskGenerator owner;
	}

	sealed class PixelQueue : Queue<LabeledPixel>
	{
		public bool IsEmpty() { return this.Count == 0; }
		public void EnqueueSentinel() { this.Enqueue(new LabeledPixel()); }
	}
}
