/*
 * Reduces an array of optional colors to a small palette using k-means clustering over red, green
 * and blue. Quantize collects the non-null colors and seeds centroids with the most frequent
 * distinct ones. It then alternates AssignToClusters and ComputeCentroids until the centroid list
 * stops changing or 100 rounds pass. The final centroids become the palette, and MapToPalette
 * replaces each non-null entry with its nearest palette color, leaving null entries null. Alpha
 * plays no part in distances, and averaged centroids are built opaque.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal static class ColorQuantizer2
{
	internal static Color?[] Quantize(Color?[] colors, float ratio, out List<Color> palette)
	{
		List<Color> present = CollectColors(colors);
		List<Color> centroids = SelectInitialCentroids(present, ratio);
		bool converged = false;
		// The loop stops when the recomputed list equals the previous one element for element, or
		// after 100 rounds even without convergence.
		for (int iteration = 0; !converged && iteration < 100; iteration++)
		{
			List<Color> next = ComputeCentroids(AssignToClusters(present, centroids));
			converged = AreEqual(centroids, next);
			if (!converged)
			{
				centroids = next;
			}
		}
		palette = centroids;
		return MapToPalette(colors, centroids);
	}

	private static List<Color> CollectColors(Color?[] colors)
	{
		List<Color> result = new List<Color>();
		for (int index = 0; index < colors.Length; index++)
		{
			if (colors[index].HasValue)
			{
				result.Add(colors[index].Value);
			}
		}
		return result;
	}

	private static List<Color> SelectInitialCentroids(List<Color> colors, float ratio)
	{
		List<Color> result = new List<Color>();
		Dictionary<Color, int> counts = new Dictionary<Color, int>();
		foreach (Color color in colors)
		{
			if (counts.ContainsKey(color))
			{
				counts[color]++;
			}
			else
			{
				counts.Add(color, 1);
			}
		}
		if (counts.Keys.Count > 0)
		{
			// The seed count is the distinct-color count times ratio, rounded up and clamped to
			// between 1 and that count. For 10 distinct colors and ratio 0.25, ceil(2.5) gives 3
			// seeds.
			int wanted = (int)Math.Ceiling((double)(counts.Count * ratio));
			if (wanted <= 0)
			{
				wanted = 1;
			}
			if (wanted > counts.Count)
			{
				wanted = counts.Count;
			}
			// Colors are ranked by how often they occur, most frequent first, so the seeds are the
			// commonest colors.
			List<Color> ordered = counts.OrderByDescending((KeyValuePair<Color, int> pair) => pair.Value).Select((KeyValuePair<Color, int> pair) => pair.Key).ToList();
			for (int index = 0; index < wanted; index++)
			{
				if (ordered.Count > index && !result.Contains(ordered[index]))
				{
					result.Add(ordered[index]);
				}
			}
		}
		return result;
	}

	private static Dictionary<Color, List<Color>> AssignToClusters(List<Color> colors, List<Color> centroids)
	{
		Color key = default(Color);
		Dictionary<Color, List<Color>> clusters = new Dictionary<Color, List<Color>>();
		foreach (Color centroid in centroids)
		{
			key = centroid;
			clusters[key] = new List<Color>();
		}
		foreach (Color color in colors)
		{
			Color nearest = FindNearest(color, centroids);
			clusters[nearest].Add(color);
		}
		return clusters;
	}

	/// <summary>
	/// Needs at least one candidate, since the first is read before the loop. On equal distances
	/// the earlier candidate wins, because only a strictly smaller distance replaces it.
	/// </summary>
	private static Color FindNearest(Color color, List<Color> candidates)
	{
		double best = double.MaxValue;
		Color result = candidates[0];
		foreach (Color candidate in candidates)
		{
			double distance = Distance(color, candidate);
			if (distance < best)
			{
				best = distance;
				result = candidate;
			}
		}
		return result;
	}

	private static double Distance(Color first, Color second)
	{
		double green = default(double);
		double blue = default(double);
		double red = (double)first.R - (double)second.R;
		double greenDifference = (double)first.G - (double)second.G;
		green = greenDifference;
		double blueDifference = (double)first.B - (double)second.B;
		blue = blueDifference;
		return Math.Sqrt(red * red + green * green + blue * blue);
	}

	private static List<Color> ComputeCentroids(Dictionary<Color, List<Color>> clusters)
	{
		KeyValuePair<Color, List<Color>> entry = default(KeyValuePair<Color, List<Color>>);
		List<Color> result = new List<Color>();
		foreach (KeyValuePair<Color, List<Color>> pair in clusters)
		{
			List<Color> members;
			entry = pair;
			members = entry.Value;
			// Clusters that attracted no colors produce no centroid, so the palette can shrink
			// between rounds.
			if (members.Count <= 0)
			{
				continue;
			}
			uint redSum = 0u;
			uint greenSum = 0u;
			uint blueSum = 0u;
			foreach (Color member in members)
			{
				redSum += member.R;
				greenSum += member.G;
				blueSum += member.B;
			}
			// Channel averages truncate: red values 10 and 11 sum to 21 and give 10.
			int red = (int)((long)redSum / members.Count);
			int green = (int)((long)greenSum / members.Count);
			int blue = (int)((long)blueSum / members.Count);
			Color average = Color.FromArgb(red, green, blue);
			result.Add(average);
		}
		return result;
	}

	private static bool AreEqual(List<Color> previous, List<Color> next)
	{
		List<Color> first = previous;
		List<Color> second = next;
		return first.SequenceEqual(second);
	}

	private static Color?[] MapToPalette(Color?[] colors, List<Color> palette)
	{
		// Works on a copy, so the caller's array is left as it was.
		Color?[] result = (Color?[])colors.Clone();
		for (int index = 0; index < colors.Length; index++)
		{
			if (colors[index].HasValue)
			{
				Color nearest = FindNearest(colors[index].Value, palette);
				result[index] = new Color?(nearest);
			}
		}
		return result;
	}
}
