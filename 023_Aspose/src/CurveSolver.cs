/*
 * Snaps a three-value sample to the nearest point on a curve. It converts the first three values
 * with ColorSpace, scans the evaluator's range in 5000 steps for the closest point, then converts
 * back and writes the result into the caller's array.
 */
using System;

internal sealed class CurveSolver : RefinerBase
{

	public CurveSolver() {}

	public void Refine(Single[] pelvilia, FloatArrayPredicate match, CurveEvaluator evaluator)
	{
		if(match(pelvilia))
			return;

		if(evaluator == null)
			throw new ArgumentNullException(ResourceCache.Lookup(596708652));

		// Needs at least three input values, and only those three are rewritten.
		Single[] samples = new Single[3];

		Array.Copy(pelvilia, samples, samples.Length);
		ColorSpace.v(samples);
		ColorSpace.d(samples, samples);

		Single first = samples[0],
		       second = samples[1],
		       third = samples[2];

		// 7000 is the starting distance; a farther or NaN distance never replaces it.
		Single bestFirst = 7000.0f, bestSecond = 7000.0f, bestDistance = 7000.0f;
		// With a range of 0 to 1 the step is 0.0002, so positions run from 0 to about 0.9998 and
		// the upper end itself is not sampled.
		Single step = (evaluator.wJiFt() - evaluator.wJiFc()) / 5000.0f;
		Single position = evaluator.wJiFc();

		for(Int32 index = 0; index < 5000; index++)
		{
			Single value = evaluator.wJiFd(third, position);
			Single distance = (Single)Math.Sqrt((position - first) * (position - first) + (value - second) * (value - second));

			if(distance < bestDistance)
			{
				bestDistance = distance;
				bestFirst = position;
				bestSecond = value;
			}

			position += step;
		}

		samples[0] = bestFirst;
		samples[1] = bestSecond;
		samples[2] = third;

		ColorSpace.v(samples, samples);
		ColorSpace.d(samples);

		Array.Copy(samples, pelvilia, samples.Length);
	}

}
