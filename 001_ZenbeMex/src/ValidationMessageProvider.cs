/*
 * Maps a record to a status string. The bytes from bstu() are screened first, and then bstz, the
 * cabr value of bstw(), and bstx together with bsty pick the text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections;

internal sealed class ValidationMessageProvider : ITextComposer
{
	public ValidationMessageProvider()
	{
	}

	public global::System.String Compose(hny record, global::System.Collections.Generic.IEnumerable<FontSpec> fonts)
	{
		// A leading byte other than 0 or 1 yields null, and any other non-zero byte yields "-", so
		// only all-zero data reaches the status checks; an empty array throws at index 0.
		if (ValidationMessageProvider.HasUnsupportedLeadingByte(record.bstu()))
		{
			return default(System.String);
		}

		if (!ValidationMessageProvider.IsAllZero(record.bstu()))
		{
			return ("-");
		}

		if (record.bstz() == 2)
		{
			return ValidationMessageProvider.GetModeTwoMessage(record);
		}

		if (record.bstw().cabr() == 2147483648)
		{
			return ("SENT_TOO_SOON");
		}

		if (record.bstw().cabr() == 1)
		{
			return ValidationMessageProvider.GetSingleValueMessage(record);
		}

		return ValidationMessageProvider.GetDefaultMessage(record);
	}

	private static bool HasUnsupportedLeadingByte(ppj data)
	{
		return data.dkqx()[0] != 0x00 && data.dkqx()[0] != 0x01;
	}

	private static bool IsAllZero(ppj data)
	{
		foreach (byte value in data.dkqx())
		{
			if (value != 0)
			{
				return false;
			}
		}

		return true;
	}

	private static global::System.String GetDefaultMessage(hny record)
	{
		// For dfi/dfj and dfk/dfl the answer depends on whether bsty is rgi.rgj, and values not
		// listed here return null.
		switch (record.bstx())
		{
			case dfh.dfi:
			case dfh.dfj:
				if (record.bsty() != rgi.rgj)
				{
					return ("RECORD_NULL_AS_RESPONSE");
				}

				return ("RESOLVED");
			case dfh.dfk:
			case dfh.dfl:
				if (record.bsty() != rgi.rgj)
				{
					return ("RECORD_VALUE_AS_RESPONSE");
				}

				return ("UNRESOLVED_RECORD");
			case dfh.dfn:
				return ("RECORD_VALUE_AS_RESPONSE");
			case dfh.dfm:
				return ("RECORD_NULL_AS_RESPONSE");
		}

		return default(System.String);
	}

	private static global::System.String GetSingleValueMessage(hny record)
	{
		switch (record.bstx())
		{
			case dfh.dfi:
			case dfh.dfk:
			case dfh.dfm:
			case dfh.dfn:
				return ("RECORD_VALUE_AS_RESPONSE");
			case dfh.dfj:
				return ("RESOLVED");
			case dfh.dfl:
				return ("-");
		}

		return default(System.String);
	}

	private static global::System.String GetModeTwoMessage(hny record)
	{
		// Only dfj gives SENT_TOO_SOON; every other bstx value gives ENQ_NOT_SUPPORTED.
		if (record.bstx() != dfh.dfj)
		{
			return ("ENQ_NOT_SUPPORTED");
		}

		return ("SENT_TOO_SOON");
	}
}
