/*
 * Maps a four-component colour vector through a fixed pipeline: an optional matrix, per-channel
 * input lookups, the matrix stage built from the colour table, then per-channel output lookups.
 * Both constructors pull the same four pieces from their source and pass them to Initialize, which
 * builds all the state Transform reads.
 */
using System.Numerics;

internal sealed class ColorTransformChain : IVectorTransform
{
	private LinearLookup[] inputLookups;

	private LinearLookup[] outputLookups;

	private ColorMatrixStage matrixStage;

	private Matrix4x4 matrix;

	private bool applyMatrix;

	public ColorTransformChain(fvn colorLookupTable)
	{
		this.Initialize(colorLookupTable.bmjp(), colorLookupTable.bmjr(), colorLookupTable.bmjq(), colorLookupTable.bmjo());
	}

	public ColorTransformChain(mss colorLookupTable)
	{
		this.Initialize(colorLookupTable.cwvy(), colorLookupTable.cwwa(), colorLookupTable.cwvz(), colorLookupTable.cwvx());
	}

	public Vector4 Transform(Vector4 value)
	{
		if (this.applyMatrix)
		{
			value = Vector4.Transform(value, this.matrix);
		}
		value = this.ApplyLookups(this.inputLookups, value);
		value = this.matrixStage.Transform(value);
		return this.ApplyLookups(this.outputLookups, value);
	}

	/// <summary>
	/// Clamps to 0..1 first, so each lookup only sees that range. Channels beyond the lookup count
	/// are clamped but otherwise pass through. Example: with three lookups, W is only clamped to
	/// 0..1.
	/// </summary>
	private Vector4 ApplyLookups(LinearLookup[] lut, Vector4 value)
	{
		value = Vector4.Clamp(value, Vector4.Zero, Vector4.One);
		value.X = (lut.Length >= 1 ? lut[0].Evaluate(value.X) : value.X);
		value.Y = (lut.Length >= 2 ? lut[1].Evaluate(value.Y) : value.Y);
		value.Z = (lut.Length >= 3 ? lut[2].Evaluate(value.Z) : value.Z);
		value.W = (lut.Length >= 4 ? lut[3].Evaluate(value.W) : value.W);
		return value;
	}

	private void Initialize(NormalizedSamples[] ilut, NormalizedSamples[] olut, ColorSpace clut, Matrix4x4 mtrx)
	{
		this.inputLookups = this.CreateLookups(ilut);
		this.outputLookups = this.CreateLookups(olut);
		this.matrixStage = new ColorMatrixStage(clut);
		this.matrix = mtrx;
		// The matrix runs only when it is not the identity and there are exactly three input
		// lookups; otherwise it is stored but Transform skips it.
		this.applyMatrix = !mtrx.IsIdentity && ilut.Length == 3;
	}

	/// <summary>
	/// Each sample set becomes a LinearLookup built with false as its second argument; an empty
	/// input gives an empty array, so ApplyLookups then only clamps.
	/// </summary>
	private LinearLookup[] CreateLookups(NormalizedSamples[] lut)
	{
		LinearLookup[] iluts = new LinearLookup[lut.Length];
		for (int i = 0; i < lut.Length; i++)
		{
			iluts[i] = new LinearLookup(lut[i].GetSamples(), false);
		}
		return iluts;
	}
}
