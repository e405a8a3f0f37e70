/*
 * Builds a natural cubic spline through integer points and evaluates it. ComputeSpline stores each
 * node's x, y, second derivative, first derivative and third-derivative slope. Interpolate clamps
 * x to the node range, binary-searches the interval and expands the cubic around its right-hand
 * node, so ComputeSpline must run first.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class CubicSplineInterpolator
{
	private Coordinate5[] nodes;

	public void ComputeSpline(SelneNo.Point[] points)
	{
		// Points must be sorted by ascending X and number at least two; only duplicate X values
		// are rejected here.
		EnsureDistinctX(points);
		int length = points.Length;
		nodes = new Coordinate5[length];
		for (int i = 0; i < length; i++)
		{
			nodes[i].Part5 = points[i].X;
			nodes[i].Part1 = points[i].Y;
		}
		// Zero second derivatives at both ends make this a natural spline.
		nodes[0].brfu = nodes[length - 1].brfu = 0.0;
		// The tridiagonal system is solved by a forward sweep and then back substitution: array
		// holds the multipliers and array2 the modified right-hand sides.
		double[] array = new double[length - 1];
		double[] array2 = new double[length - 1];
		array2[0] = array[0] = 0.0;
		for (int i = 1; i < length - 1; i++)
		{
			double num2 = points[i].X - points[i - 1].X;
			double num3 = points[i + 1].X - points[i].X;
			double num4 = 2.0 * (num2 + num3);
			double num5 = num3;
			// For (0,0),(1,1),(2,0) both gaps are 1, num6 is -12 and num7 is 4, so array[1] is
			// -0.25, array2[1] is -3 and the middle second derivative becomes -3.
			double num6 = 6.0 * ((points[i + 1].Y - points[i].Y) / num3 - (points[i].Y - points[i - 1].Y) / num2);
			double num7 = num2 * array[i - 1] + num4;
			array[i] = 0.0 - num5 / num7;
			array2[i] = (num6 - num2 * array2[i - 1]) / num7;
		}
		for (int num8 = length - 2; num8 > 0; num8--)
		{
			nodes[num8].brfu = array[num8] * nodes[num8 + 1].brfu + array2[num8];
		}
		for (int i = length - 1; i > 0; i--)
		{
			double num9 = points[i].X - points[i - 1].X;
			nodes[i].Part4 = (nodes[i].brfu - nodes[i - 1].brfu) / num9;
			// Part2 is the first derivative at the right end of interval i, and Part4 is the
			// constant third derivative on that interval.
			nodes[i].Part2 = num9 * (2.0 * nodes[i].brfu + nodes[i - 1].brfu) / 6.0 + (points[i].Y - points[i - 1].Y) / num9;
		}
	}

	public double Interpolate(double x)
	{
		if (nodes == null)
		{
			throw new ArithmeticException(StringDecoder.DecodeString(312889525));
		}
		x = Clamp(x);
		int num = nodes.Length;
		Coordinate5 node;
		if (x <= nodes[0].Part5)
		{
			node = nodes[0];
		}
		else if (x >= nodes[num - 1].Part5)
		{
			node = nodes[num - 1];
		}
		else
		{
			int num2 = 0;
			int num3 = num - 1;
			// The loop keeps nodes[num2] below x and nodes[num3] at or above it, so it ends on the
			// right end of the containing interval.
			while (num2 + 1 < num3)
			{
				int num4 = num2 + (num3 - num2) / 2;
				if (x <= nodes[num4].Part5)
				{
					num3 = num4;
				}
				else
				{
					num2 = num4;
				}
			}
			node = nodes[num3];
		}
		// num5 is zero or negative, and the expansion around the right-hand node reproduces the
		// cubic across the whole interval.
		double num5 = x - node.Part5;
		double num6 = (node.brfu * 0.5 + node.Part4 * num5 / 6.0) * num5;
		return (double)node.Part1 + (node.Part2 + num6) * num5;
	}

	private void EnsureDistinctX(SelneNo.Point[] points)
	{
		Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
		int num = points.Length;
		for (int j = 0; j < num; j++)
		{
			if (dictionary.ContainsKey(points[j].X))
			{
				throw new ArgumentException(StringDecoder.DecodeString(312889433));
			}
			dictionary.Add(points[j].X, value: true);
		}
	}

	private double Clamp(double x)
	{
		int num = nodes.Length;
		if (x <= nodes[0].Part5)
		{
			return nodes[0].Part5;
		}
		if (x >= nodes[num - 1].Part5)
		{
			return nodes[num - 1].Part5;
		}
		return x;
	}
}
