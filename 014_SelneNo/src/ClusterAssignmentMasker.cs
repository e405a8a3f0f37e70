/*
 * Segments an image by clustering pixel values, comparing only the value coordinate Z while also
 * summing pixel positions into X and Y. AssignClusters gives each pixel a preset cluster, taken
 * from a manual mask or from points registered through RegisterPoints, or else the nearest center.
 * It then recomputes every center from its accumulator. HasConverged compares two center arrays
 * and refreshes the older one. The assignedPoints dictionary is filled by registration and read
 * during assignment, so points must be registered before AssignClusters runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.Masking.Options;

internal sealed partial class ClusterAssignmentMasker : MaskingAlgorithmBase
{
	private partial class ColorCluster
	{
		public ColorCluster(double x, double y, double z)
		{
			SetX(x);
			SetY(y);
			SetZ(z);
		}

		public double GetX()
		{
			return centerX;
		}

		public void SetX(double value)
		{
			centerX = value;
		}

		public double GetY()
		{
			return centerY;
		}

		public void SetY(double value)
		{
			centerY = value;
		}

		public double GetZ()
		{
			return centerZ;
		}

		public void SetZ(double value)
		{
			centerZ = value;
		}

		/// <summary>
		/// Distance between clusters is only the absolute difference of their Z values; X and Y
		/// play no part.
		/// </summary>
		public static double Distance(ColorCluster first, ColorCluster second)
		{
			return first.ZDistanceTo(second.GetX(), second.GetY(), second.GetZ());
		}

		public void CopyFrom(ColorCluster other)
		{
			SetX(other.GetX());
			SetY(other.GetY());
			SetZ(other.GetZ());
		}

		public double ZDistanceTo(double x, double y, double z)
		{
			return Math.Abs(GetZ() - z);
		}

		public override string ToString()
		{
			return string.Format(NameLookup.GetString(342806175), (int)GetZ());
		}
	}

	private sealed partial class ClusterAccumulator : ColorCluster
	{
		public void AddPixel(int x, int y, double value)
		{
			SetX(GetX() + x);
			SetY(GetY() + y);
			SetZ(GetZ() + value);
			pixelCount++;
		}

		public void AverageInto(ColorCluster cluster)
		{
			// The existing center counts as one extra sample: a center Z of 10 with pixels of 20
			// and 30 gives (10+50)/3 = 20.
			int count = pixelCount + 1;
			cluster.SetX((cluster.GetX() + GetX()) / count);
			cluster.SetY((cluster.GetY() + GetY()) / count);
			cluster.SetZ((cluster.GetZ() + GetZ()) / count);
		}
	}

	public ClusterAssignmentMasker(RasterImage image, MaskingOptions options) : base(image, options, true)
	{
		clusterComparer = Comparer<int>.Default;
		assignedPoints = new Dictionary<Point, int>();
	}

	public override void Write(BinaryWriter writer)
	{
		throw new NotSupportedException(NameLookup.GetString(342806153));
	}

	protected override double GetPixelLightness(int x, int y)
	{
		return ColorMetrics.GetLightness(Color.FromArgb(GetPixelArgb(x, y)));
	}

	/// <summary>
	/// Returns true when every center moved no more than tolerance; otherwise previous is
	/// overwritten with current, so the next call measures from this round.
	/// </summary>
	private static bool HasConverged(ColorCluster[] current, ColorCluster[] previous, double tolerance)
	{
		bool converged = true;
		for (int i = 0; i < current.Length; i++)
		{
			if (ColorCluster.Distance(current[i], previous[i]) > tolerance)
			{
				converged = false;
				break;
			}
		}
		if (converged)
		{
			return true;
		}
		for (int j = 0; j < current.Length; j++)
		{
			previous[j].CopyFrom(current[j]);
		}
		return false;
	}

	private void RegisterPoints(int clusterCount, Point[][] points)
	{
		for (int i = 0; i < clusterCount; i++)
		{
			Point[] clusterPoints = points[i];
			for (int j = 0; j < clusterPoints.Length; j++)
			{
				// A point listed under several clusters keeps the last index written.
				assignedPoints[clusterPoints[j]] = i;
			}
		}
	}

	private bool TryGetAssignedCluster(int x, int y, out int cluster)
	{
		if (manualMask != null)
		{
			// With a manual mask, points inside it are fixed to cluster 0 and all others fall
			// through to the nearest-center search.
			cluster = ((!manualMask.Contains(x, y)) ? (-1) : 0);
			return cluster == 0;
		}
		Point key = new Point(x, y);
		if (!assignedPoints.ContainsKey(key))
		{
			cluster = -1;
			return false;
		}
		cluster = assignedPoints[key];
		return true;
	}

	private int CompareByCluster(KeyValuePair<double, int> left, KeyValuePair<double, int> right)
	{
		return clusterComparer.Compare(left.Value, right.Value);
	}

	private void AssignClusters(ColorCluster[] clusters)
	{
		ClusterAccumulator[] accumulators = new ClusterAccumulator[clusters.Length];
		for (int i = 0; i < accumulators.Length; i++)
		{
			accumulators[i] = new ClusterAccumulator();
		}
		for (int x = 0; x < GetImageSize().Width; x++)
		{
			for (int y = 0; y < GetImageSize().Height; y++)
			{
				double value = GetPixelValue(x, y);
				if (!TryGetAssignedCluster(x, y, out var cluster))
				{
					double bestDistance = double.MaxValue;
					for (int l = 0; l < clusters.Length; l++)
					{
						double distance = clusters[l].ZDistanceTo(x, y, value);
						// Strict comparison keeps the lower index on ties.
						if (bestDistance > distance)
						{
							bestDistance = distance;
							cluster = l;
						}
					}
				}
				SetPixelCluster(x, y, cluster);
				// Preset pixels also feed their cluster's sums.
				accumulators[cluster].AddPixel(x, y, value);
			}
		}
		for (int m = 0; m < accumulators.Length; m++)
		{
			accumulators[m].AverageInto(clusters[m]);
		}
	}

	private double GetValueAt(Point point)
	{
		return GetPixelValue(point.X, point.Y);
	}

	private double GetLightnessAt(Point point)
	{
		return GetPixelValue(point.X, point.Y);
	}
}
