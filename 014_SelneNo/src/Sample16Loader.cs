#region Used Namespaces
using System;
using System.Runtime.CompilerServices;
#endregion

#region Sample16Loader

/// <summary>
/// Loads rows of 16-bit samples.
/// </summary>
internal sealed class Sample16Loader : PngRowLoader
{
	#region Constructor

	/// <summary>
	/// Creates a new instance of this type.
	/// </summary>
	/// <param name="dataLoader">Image loader.</param>
    public Sample16Loader(SelneNo.IPartialRawDataLoader dataLoader)
		: base(dataLoader)
	{
	}

	#endregion Constructor

	#region Properties

	/// <summary>
	/// Gets the number of bytes per sample.
	/// </summary>
	/// <returns>The number of bytes per sample.</returns>
	[SpecialName]
	public override Int32 GetChannelCount()
	{
		// Sixteen-bit samples take two bytes each, despite the method name.
		return 2;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Converts a single row of samples to bytes.
	/// </summary>
	/// <param name="source">The source samples.</param>
	/// <returns>The converted bytes.</returns>
	protected override Byte[] ConvertRow(int[] source)
	{
		var sourceSize = source.Length;
		// Output is twice the sample count, two bytes per sample; the buffer comes from the pool.
		var bytesArray = bufferPool.aego(sourceSize << 1);
		this.ConvertRow(source, 0, bytesArray, 0, sourceSize);
		return bytesArray;
	}

	#endregion
}

#endregion
