/*
 * Writes XML parts as UTF-8 without a byte order mark, either to a given stream or to the stream a
 * zC5 part supplies. Each root writer calls jpiFd with a fixed root name and then adds namespace
 * pairs through jpiFY. The namespace sets are nested: base pairs, common pairs that add two more,
 * and full pairs that add many more. The remaining helpers write formatted lines and name-value
 * pairs.
 */
using System.IO;
using System.Text;

internal sealed class XmlPartWriter : kUR
{
	internal XmlPartWriter(Stream stream, bool indent)
		: base(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), indent, leaveOpen: false)
	{
	}

	internal XmlPartWriter(zC5 part, bool indent)
		: base(part.b(), new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), indent, leaveOpen: false)
	{
	}

	internal void WriteDocumentRoot(aC5 options)
	{
		jpiFd(YFP.O(-746565766));
		WriteFullNamespaces(options);
	}

	internal void WriteAlternateRoot(aC5 options)
	{
		jpiFd(YFP.O(-746077603));
		WriteFullNamespaces(options);
	}

	internal void WriteShortRoot(aC5 options)
	{
		jpiFd(YFP.O(-746077646));
		WriteCommonNamespaces(options);
	}

	internal void WriteMinimalRoot(aC5 options)
	{
		jpiFd(YFP.O(-746077675));
		WriteBaseNamespaces(options);
		jpiFY(YFP.O(-746077196), YFP.O(-746077209));
	}

	internal void WriteNamedRoot(string name)
	{
		jpiFd(YFP.O(-746077250));
		jpiFY(YFP.O(-746077290), YFP.O(-746077309));
		// A null or empty name skips the last pair entirely.
		if (!string.IsNullOrEmpty(name))
		{
			jpiFY(YFP.O(-746077372), name);
		}
	}

	private void WriteFullNamespaces(aC5 options)
	{
		WriteCommonNamespaces(options);
		jpiFY(YFP.O(-746077389), YFP.O(-746077395));
		jpiFY(YFP.O(-746077957), YFP.O(-746077996));
		jpiFY(YFP.O(-746078047), YFP.O(-746078061));
		jpiFY(YFP.O(-746078103), YFP.O(-746078118));
		jpiFY(YFP.O(-746078190), YFP.O(-746078207));
		jpiFY(YFP.O(-746077757), YFP.O(-746077762));
		jpiFY(YFP.O(-746077840), YFP.O(-746077856));
		jpiFY(YFP.O(-746077913), YFP.O(-746077935));
		jpiFY(YFP.O(-746076433), YFP.O(-746076456));
		jpiFY(YFP.O(-746076523), YFP.O(-746496952));
		jpiFY(YFP.O(-746076538), YFP.O(-746076553));
		jpiFY(YFP.O(-746076596), YFP.O(-746076609));
		jpiFY(YFP.O(-746076170), YFP.O(-746076185));
		jpiFY(YFP.O(-746076209), YFP.O(-746076232));
		jpiFY(YFP.O(-746076282), YFP.O(-746076298));
		// One extra pair is written only when options.S3() is true.
		if (options.S3())
		{
			jpiFY(YFP.O(-746076322), YFP.O(-746076344));
		}
	}

	private void WriteCommonNamespaces(aC5 options)
	{
		WriteBaseNamespaces(options);
		jpiFY(YFP.O(-745918971), YFP.O(-745918476));
		jpiFY(YFP.O(-746076941), YFP.O(-746076948));
	}

	private void WriteBaseNamespaces(aC5 options)
	{
		// Only this pair takes its value from the options; every other namespace value here is
		// fixed.
		jpiFY(YFP.O(-746076999), options.N3());
		jpiFY(YFP.O(-746077034), YFP.O(-746077055));
		jpiFY(YFP.O(-745955202), YFP.O(-745955224));
		jpiFY(YFP.O(-746077096), YFP.O(-746077112));
	}

	internal void WriteFormattedLine(string value)
	{
		jpiFn(string.Format(YFP.O(-746077168), value));
	}

	internal void WriteFormattedAltLine(string value)
	{
		jpiFn(string.Format(YFP.O(-746537975), value));
	}

	internal void WriteAttributePair(string name, string value)
	{
		// A null value writes nothing, but an empty value still writes the pair; the value has one
		// fixed substring removed before formatting.
		if (value != null)
		{
			jpiFb(string.Format(YFP.O(-746077180), name, value.Replace(YFP.O(-745852737), string.Empty)));
		}
	}

	internal void WriteAttributePairAndClose(string name, string value)
	{
		// The closing text is written even when a null value skipped the pair.
		WriteAttributePair(name, value);
		jpiFn(YFP.O(-745852465));
	}

	internal void WriteAttributePairAndEnd(string name, string value)
	{
		WriteAttributePair(name, value);
		jpiFn(YFP.O(-745682133));
	}

	internal void WriteNameVariants(string name)
	{
		string primary = CCk.W(name);
		string secondary = CCk.C(name);
		O(YFP.O(-746076683), primary);
		// The second variant is written only when it differs from the first, so identical variants
		// appear once.
		if (secondary != primary)
		{
			O(YFP.O(-746076698), secondary);
		}
	}
}
