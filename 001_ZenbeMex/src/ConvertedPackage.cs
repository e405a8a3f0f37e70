/*
 * Turns a uib or bub source into the uib that the Gpb base constructor receives.
 */
using System;

internal sealed class ConvertedPackage : Gpb
{
	public ConvertedPackage(uib source) : base((uib)(object)mDb.a(source))
	{
	}

	public ConvertedPackage(bub source) : base(ConvertPackage(source))
	{
	}

	private static uib ConvertPackage(bub source)
	{
		try
		{
			Hpb packageReader = ADb.a(source);
			return (uib)(object)new Gpb(packageReader).kib1RIa();
		}
		catch (Exception exception)
		{
			// Any failure becomes an xBb whose text is a looked-up prefix followed by the full
			// exception text.
			throw new xBb(iEb.i(-612643670) + exception.ToString());
		}
	}
}
