/*
 * Represents a curve that returns one stored value at every offset and reports degree 0. Each
 * dictionary method builds a new one-entry dictionary keyed at 0. The segment entry puts the value
 * between two default(T) values, and Clone copies the value into a new struct.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB.Animations;

internal readonly struct ConstantCurveSampler<T> : ICurveSampler<T>, ICurveSegments<T>
{
	private ConstantCurveSampler(T value)
	{
		this._Value = value;
	}

	private readonly T _Value;

	public int MaxDegree => 0;

	public ICurveSegments<T> Clone() { return new ConstantCurveSampler<T>(this._Value); }

	public T GetPoint(float offset) { return this._Value; }

	public IReadOnlyDictionary<float, T> GetCoefficients()
	{
		var dict = new Dictionary<float, T>();
		dict[0] = this._Value;
		return dict;
	}

	public IReadOnlyDictionary<float, T> GetDerivatives()
	{
		var dict = new Dictionary<float, T>();
		dict[0] = this._Value;
		return dict;
	}

	public IReadOnlyDictionary<float, Triple3<T>> GetSegments()
	{
		var dict = new Dictionary<float, Triple3<T>>();
		dict[0] = new Triple3<T>(default(T), this._Value, default(T));
		return dict;
	}
}
