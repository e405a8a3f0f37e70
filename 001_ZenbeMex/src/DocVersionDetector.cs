/*
 * Classifies the stream as nCW.n, nCW.c or nCW.d. It returns nCW.n if building the storage or
 * reading the kJ at offset 0 throws, or if g() is false.
 */
using System;
using System.IO;

internal static class DocVersionDetector
{
	internal static nCW Detect(Stream stream)
	{
		wJ reader = new wJ(stream);
		EJ storage = TryOpenStorage(reader);
		if (storage == null || !storage.g())
		{
			return nCW.n;
		}
		kJ fib = TryReadFib(reader, storage);
		if (fib == null)
		{
			return nCW.n;
		}
		if (fib.p() == 8)
		{
			return nCW.c;
		}
		int num = fib.X();
		if (storage.b(num) && storage.m(reader, num))
		{
			return nCW.c;
		}
		if (storage.O(reader) != -1)
		{
			return nCW.c;
		}
		// The storage checks run first, so a p() below 8 gives nCW.c when either of them passes.
		if (fib.p() < 8)
		{
			return nCW.d;
		}
		return nCW.n;
	}

	private static EJ TryOpenStorage(wJ reader)
	{
		try
		{
			return new EJ(reader);
		}
		catch (Exception)
		{
			return null;
		}
	}

	private static kJ TryReadFib(wJ reader, EJ storage)
	{
		try
		{
			storage.B(reader, 0);
			return new kJ(reader, 0);
		}
		catch (Exception)
		{
			return null;
		}
	}
}
