/*
 * Encodes an index sequence, using LzhCodec when the context has no table and MatchEncoder
 * otherwise; subclasses supply the abstract encode, check and cost steps. Select either encodes
 * the first candidate at position 0 or runs EncodeBest. EncodeBest may search a start position,
 * encodes both candidates, keeps the lower ColorModel2 estimate and rewrites match distances
 * through LookupCost. The position is written back through the ref parameter even when null
 * signals failure.
 */
using System.Collections.Generic;

internal abstract partial class EncoderBase
{
	protected sealed partial class EncodingContext
	{
		public readonly int Width;

		public readonly int Height;

		public readonly int Limit;

		public readonly IList<int> Indices;

		public readonly int[] Table;

		public readonly RunMatcher Matcher;

		public readonly bool SingleCandidate;

		public readonly int Level;

		public readonly NodeList3[] Candidates;

		public readonly CacheNode Cache;

		/// <summary>
		/// The only mutable field; SearchPosition and EncodeSingle set it, and Select copies it
		/// back to the caller.
		/// </summary>
		private int position;

		public int GetPosition()
		{
			return position;
		}

		public void SetPosition(int value)
		{
			position = value;
		}
	}

	protected abstract bool TryEncodeFirst(EncodingContext p0, int p1, bool p2, NodeList3 p3);

	protected abstract bool CheckSecond(EncodingContext p0, NodeList3 p1);

	protected abstract double MeasureCost(EncodingContext p0, int p1, NodeList3 p2);

	protected abstract bool CheckSpecial(EncodingContext p0, NodeList3 p1);

	protected abstract bool CanReplace(EncodingContext p0, NodeList3 p1);

	public static NodeList3 Encode(int width, int height, IList<int> indices, int limit, bool singleCandidate, ref int position, RunMatcher matcher, NodeList3[] candidates, CacheNode cache)
	{
		EncodingContext context = new EncodingContext(width, height, indices, limit, singleCandidate, position, matcher, candidates, cache);
		EncoderBase encoder;
		if (context.Table == null)
		{
			encoder = new LzhCodec();
		}
		else
		{
			encoder = new MatchEncoder();
		}
		return encoder.Select(context, out position);
	}

	protected int ComputeBias(int intensity, bool alpha)
	{
		int num = alpha ? 6 : 8;
		// Intensity 64 without alpha gives 8 + 4096/128 = 40.
		return num + intensity * intensity / 128;
	}

	protected int ClampScale(int red, int green)
	{
		// Red 60 with green 100 gives 100 << 8 = 25600; results above 1048456 are capped.
		int num = ((red > 75) ? 1048456 : ((red > 50) ? (green << 8) : ((red > 25) ? (green << 6) : (green << 4))));
		if (num <= 1048456)
		{
			return num;
		}
		return 1048456;
	}

	protected int ClampLimit(int dimension)
	{
		return (dimension < 4096) ? dimension : 4096;
	}

	protected int LookupCost(int width, int address)
	{
		// The address splits into row and column by width: width 100 and address 205 give row 2,
		// column 5, table entry 35.
		int num = address / width;
		int num2 = address - num * width;
		if (num2 <= 8)
		{
			if (num < 8)
			{
				return ConstantTables.ByteTableA[num * 16 + 8 - num2] + 1;
			}
		}
		// Columns within 8 of the right edge use the table only for rows below 7; every other
		// address costs address + 120.
		if (num2 > width - 8 && num < 7)
		{
			return ConstantTables.ByteTableA[(num + 1) * 16 + 8 + (width - num2)] + 1;
		}
		return address + 120;
	}

	private NodeList3 Select(EncodingContext context, out int position)
	{
		NodeList3 result;
		if (context.SingleCandidate)
		{
			result = EncodeSingle(context);
		}
		else
		{
			result = EncodeBest(context);
		}
		position = context.GetPosition();
		return result;
	}

	private NodeList3 EncodeSingle(EncodingContext context)
	{
		NodeList3 candidate = context.Candidates[0];
		context.SetPosition(0);
		if (!TryEncodeFirst(context, 0, true, candidate))
		{
			return null;
		}
		ApplyCosts(context, candidate);
		return candidate;
	}

	private NodeList3 EncodeBest(EncodingContext context)
	{
		NodeList3 first = context.Candidates[0];
		NodeList3 second = context.Candidates[1];
		if (!SearchPosition(context, first, out var effects))
		{
			return null;
		}
		// A nonzero effects value means SearchPosition already encoded the first candidate, so
		// only CheckSpecial runs, and only for a nonzero position.
		if (effects != 0)
		{
			if (context.GetPosition() > 0 && !CheckSpecial(context, first))
			{
				return null;
			}
		}
		else if (!TryEncodeFirst(context, context.GetPosition(), false, first))
		{
			return null;
		}
		if (!CheckSecond(context, second))
		{
			return null;
		}
		ColorModel2 model = new ColorModel2(context.GetPosition());
		model.Initialize(first, context.GetPosition());
		double firstEstimate = model.GetTotalEstimate();
		model = new ColorModel2(context.GetPosition());
		model.Initialize(second, context.GetPosition());
		double secondEstimate = model.GetTotalEstimate();
		NodeList3 chosen;
		// A tie keeps the second candidate.
		if (firstEstimate < secondEstimate)
		{
			chosen = first;
			if (context.Level >= 25)
			{
				// replacement is the same object as second, so CopyFrom overwrites it with the
				// first candidate before CanReplace adjusts it. It wins only with a strictly lower
				// estimate.
				NodeList3 replacement = second;
				if (!replacement.CopyFrom(first))
				{
					return null;
				}
				if (CanReplace(context, replacement))
				{
					model.Initialize(replacement, context.GetPosition());
					if (model.GetTotalEstimate() < firstEstimate)
					{
						chosen = replacement;
					}
				}
			}
		}
		else
		{
			chosen = second;
		}
		ApplyCosts(context, chosen);
		return chosen;
	}

	private void ApplyCosts(EncodingContext context, NodeList3 nodes)
	{
		PageEnumerator enumerator = new PageEnumerator(nodes);
		while (enumerator.MoveNext())
		{
			if (enumerator.GetCurrent().IsMatch())
			{
				int distance = enumerator.GetCurrent().GetDistance();
				int cost = LookupCost(context.Width, distance);
				enumerator.GetCurrent().SetDistance(cost);
			}
			enumerator.Advance();
		}
	}

	private bool SearchPosition(EncodingContext context, NodeList3 candidate, out int effects)
	{
		bool flag = true;
		bool alpha = true;
		double num = 1.0000000150474662E+30;
		double num2 = 1.0000000150474662E+30;
		int num3 = 0;
		// The search runs only when Level exceeds 25 and the incoming position is nonzero;
		// otherwise position becomes 0 and effects stays 0.
		int num4 = ((context.Level > 25) ? context.GetPosition() : 0);
		effects = 0;
		if (num4 == 0)
		{
			context.SetPosition(0);
			return true;
		}
		if (!TryEncodeFirst(context, num3, false, candidate))
		{
			return false;
		}
		while (flag | alpha)
		{
			if (flag)
			{
				num = MeasureCost(context, num3, candidate);
				// Each cost grows by 0.05% per position unit, so cost 1000 at position 200 becomes
				// 1100.
				num += num * num3 * 0.0005;
				flag = false;
			}
			if (alpha)
			{
				num2 = MeasureCost(context, num4, candidate);
				num2 += num2 * num4 * 0.0005;
				alpha = false;
			}
			// The cheaper bound becomes the position and the other bound moves to the midpoint;
			// the loop stops once neither bound changes.
			if (num2 < num)
			{
				int num5 = num3;
				context.SetPosition(num4);
				num3 = (num3 + num4) / 2;
				if (num3 != num5)
				{
					flag = true;
				}
				continue;
			}
			context.SetPosition(num3);
			num4 = (num3 + num4) / 2;
			if (num4 != num3)
			{
				alpha = true;
			}
		}
		effects = 1;
		return true;
	}
}
