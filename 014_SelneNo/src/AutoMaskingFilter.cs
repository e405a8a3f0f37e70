using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;

/// <summary>
/// Abstract base class for automatic image masking.
/// </summary>
internal abstract class AutoMaskingFilter : MaskingTask
{
	protected AutoMaskingFilter(RasterImage image, MaskingOptions maskingOptions, bool resolveGlobalMaximum) : base(image, maskingOptions)
	{
		this.resolveGlobalMaximum = resolveGlobalMaximum;
	}

	/// <summary>
	/// Saves the state to the specified writer.
	/// </summary>
	public override void WriteTypeName(BinaryWriter writer)
	{
		base.WriteTypeName(writer);
		// A presence flag comes first so a null list can be told apart from an empty one. It is
		// followed by an Int32 count and each weight as an eight-byte double.
		writer.Write(this.weights != null);
		if (this.weights != null)
		{
			writer.Write(this.weights.Count);
			foreach (double num in this.weights)
			{
				writer.Write(num);
			}
		}
	}

	/// <summary>
	/// Calculates cluster mean squared error.
	/// </summary>
	/// <param name="i">The left value.</param>
	/// <param name="j">The right value.</param>
	/// <returns>The distance squared between two value.</returns>
	protected virtual double ComputeWeight(int i, int j)
	{
		// Returns 0 for every pair unless a subclass overrides it.
		return 0.0;
	}

	/// <summary>
	/// Validates masking options are correct for automatic masking.
	/// </summary>
	protected AutoMaskingArgs GetAutoMaskingArgs()
	{
		// The cast throws InvalidCastException if the options hold other arguments. At least two
		// objects and a positive iteration count are required.
		AutoMaskingArgs autoMaskingOptions = (AutoMaskingArgs)this.GetMaskingArgs();
		if (autoMaskingOptions.NumberOfObjects < 2)
		{
			throw new ImageMaskingException(StringDecoder.DecodeString(312910937));
		}
		if (autoMaskingOptions.MaxIterationNumber <= 0)
		{
			throw new ImageMaskingException(StringDecoder.DecodeString(312910855));
		}
		return autoMaskingOptions;
	}

	/// <summary>
	/// Releases managed resources
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		// Weights are released before the base resources.
		ArrayUtils.DisposeIfDisposable<double>(this.weights);
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Returns cluster mean squared error from specified indices.
	/// </summary>
	/// <param name="i">The i index.</param>
	/// <param name="j">The j index.</param>
	/// <returns>The squared value.</returns>
	protected double GetWeight(int i, int j)
	{
		// Throws NullReferenceException while weights is null.
		return this.weights[this.GetTileIndex(i, j)];
	}

	private readonly bool resolveGlobalMaximum;

	private IList<double> weights;
}
