/*
 * Maps each ApproximationMode value to an IGenericFactory implementation, either as a new object
 * per call or as one static instance shared by all callers.
 */
using System;

internal sealed class AllocatorFactory
{
	private static readonly MemoryAllocator memoryAllocator = new MemoryAllocator();

	private static readonly BufferFactory bufferFactory = new BufferFactory();

	private static readonly ArrayFactory2 arrayFactory = new ArrayFactory2();

	private static readonly BufferPlanner bufferPlanner = new BufferPlanner();

	/// <summary>
	/// Builds a new instance on every call, so callers never share one; any mode other than the
	/// four handled values falls through to the NotSupportedException.
	/// </summary>
	public static IGenericFactory Create(ApproximationMode mode)
	{
		switch (mode)
		{
			case ApproximationMode.Standard:
				return new MemoryAllocator();
			case ApproximationMode.Exact:
				return new BufferFactory();
			case ApproximationMode.ExactMaxAllowed:
				return new ArrayFactory2();
			case ApproximationMode.SmallObject:
				return new BufferPlanner();
		}
		throw new NotSupportedException("SamplingAlgorithm '" + mode.ToString() + "' is not supported.");
	}

	/// <summary>
	/// Returns the instance created once when the type initializes, so repeated calls with the same
	/// mode give the same object; unhandled modes throw as in Create.
	/// </summary>
	public static IGenericFactory Get(ApproximationMode mode)
	{
		switch (mode)
		{
			case ApproximationMode.Standard:
				return memoryAllocator;
			case ApproximationMode.Exact:
				return bufferFactory;
			case ApproximationMode.ExactMaxAllowed:
				return arrayFactory;
			case ApproximationMode.SmallObject:
				return bufferPlanner;
		}
		throw new NotSupportedException("SamplingAlgorithm '" + mode.ToString() + "' is not supported.");
	}
}
