/*
 * Maps names, matched without regard to case, to evaluators that the static constructor builds
 * once. CreateEncoder and CreateDecoder look a name up and call Evaluate with true or false and
 * the given parameters. Each casts the result to its interface, and an unknown name throws
 * ArgumentException with the name inside the message.
 */
using System;
using System.Collections.Generic;

internal sealed class CodecRegistry
{
	private static readonly Dictionary<string, IEvaluator> codecs;

	static CodecRegistry()
	{
		// Keys must stay distinct under case-insensitive comparison, because Add throws on a
		// duplicate and that would make the static constructor fail.
		codecs = new Dictionary<string, IEvaluator>(StringComparer.OrdinalIgnoreCase);
		codecs.Add(StringTable2.Lookup(-2077757226), new BinaryExpression2(BoolKinds.Default));
		codecs.Add(StringTable2.Lookup(-2077757197), new BinaryExpression2(BoolKinds.Default));
		codecs.Add(StringTable2.Lookup(-2077756641), new BinaryExpression2(BoolKinds.Default));
		codecs.Add(StringTable2.Lookup(-2077756619), new BinaryExpression2(CipherSuites.Quaternary));
		codecs.Add(StringTable2.Lookup(-2077756607), new BinaryExpression2(CipherSuites.Primary));
		codecs.Add(StringTable2.Lookup(-2077756515), new BinaryExpression2(CipherSuites.Secondary));
		codecs.Add(StringTable2.Lookup(-2077756503), new BinaryExpression2(CipherSuites.Tertiary));
		codecs.Add(StringTable2.Lookup(-2077756475), new BinaryExpression2(CipherSuites.Primary, BoolKinds.Default));
	}

	public static IValueReader CreateEncoder(string d, ICipherParameters e)
	{
		if (!codecs.TryGetValue(d, out var value))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077756919) + d + StringTable2.Lookup(-2077756880));
		}
		// The cast throws InvalidCastException if the evaluator returns an object that does not
		// implement IValueReader.
		return (IValueReader)value.Evaluate(true, e);
	}

	public static IValueFactory CreateDecoder(string d, ICipherParameters e)
	{
		if (!codecs.TryGetValue(d, out var value))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077756919) + d + StringTable2.Lookup(-2077756839));
		}
		// False asks the same evaluator for the decoding side; the error text differs from the
		// encoder's only in its trailing part.
		return (IValueFactory)value.Evaluate(false, e);
	}
}
