/*
 * Defers custom font loading. CreateCallback packages LoadFonts with the stored arguments into a
 * DeferredInvocation, and LoadFonts runs the factory and turns each returned font's data into a
 * StreamBackedSource.
 */
using System;
using Aspose.PSD.CustomFontHandler;

internal sealed class CustomFontLoader
{
	private readonly object[] arguments;

	private readonly CustomFontFactory factory;

	public CustomFontLoader(CustomFontFactory methodToOp, params object[] aargs)
	{
		factory = methodToOp;
		arguments = aargs;
	}

	internal DeferredInvocation CreateCallback()
	{
		return new DeferredInvocation(LoadFonts, arguments);
	}

	internal StreamBackedSource[] LoadFonts(object[] objs)
	{
		// A null factory or a null result gives null. An exception from the factory or from
		// converting its results becomes a ChunkedArrayException, with the original message
		// appended to a table-decoded prefix.
		if (factory != null)
		{
			try
			{
				CustomFontData[] array = factory(arguments);
				if (array != null)
				{
					CustomFontData[] array2 = array;
					return Array.ConvertAll(array2, ToSource);
				}
			}
			catch (Exception ex)
			{
				throw new ChunkedArrayException(StringTable.DecodeString(2109631551) + ex.Message);
			}
		}
		return null;
	}

	private static StreamBackedSource ToSource(CustomFontData accessField)
	{
		return new StreamBackedSource(accessField.FontData, true);
	}
}
