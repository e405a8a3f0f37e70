/*
 * Maps XruKind values to the lowercase tokens natural, full_dict and simple_dict and back.
 */
using System;

internal sealed class XruStringConverter : EnumConverterBase<XruKind>
	{
		public override string Encode(XruKind kind)
		{
			switch (kind)
			{
			case XruKind.Natural:
				return "natural";
			case XruKind.FullDictionary:
				return "full_dict";
			case XruKind.SimpleDictionary:
				return "simple_dict";
			default:
				// Any value outside the three named members throws instead of returning a token.
				throw new ArgumentException("The thesaurusLookup enumeration wasn't parsed, because of wrong value");
			}
		}

		public override bool TryParse(string text, out XruKind kind)
		{
			// Lowercasing makes matching case-insensitive, so "Full_Dict" parses as
			// FullDictionary. A null text throws NullReferenceException here.
			string lowered = text.ToLower();
			if (lowered == "natural")
			{
				kind = XruKind.Natural;
				return true;
			}
			if (lowered == "full_dict")
			{
				kind = XruKind.FullDictionary;
				return true;
			}
			if (lowered == "simple_dict")
			{
				kind = XruKind.SimpleDictionary;
				return true;
			}
			// Unknown text throws, so TryParse returns only true and the out value is always set
			// when it returns.
			throw new ArgumentException("The thesaurusLookup enumeration wasn't parsed, because of wrong value");
		}
	}
