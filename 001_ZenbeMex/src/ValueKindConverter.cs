/*
 * Reports one kind of format setting as an integer. The kind is picked by the flag given at
 * construction, and the value is read from the element on each ToInteger call. Most kinds are cast
 * straight from the element's lookup. Unlisted flag values throw.
 */
using System;

internal sealed class ValueKindConverter : ValueSource
	{
		private readonly FlagSet15 flagSet;

		private readonly FootnoteElement element;
		public ValueKindConverter(FlagSet15 level, FootnoteElement shapeApplier)
		{
			this.flagSet = level;
			this.element = shapeApplier;
		}

		public override int ToInteger()
		{
			switch (flagSet)
			{
				case FlagSet15.Alignment:
					return (int)element.LookupAlignmentFormat();
				case FlagSet15.LineAlign:
					return (int)element.LookupLineAlignFormat();
				case FlagSet15.GDI:
					// GDI and Digits go through ValueSource.ToFormatFlags, while Trimming and
					// HotkeyPrefix go through ToFlags.
					return (int)ValueSource.ToFormatFlags(element.LookupGDIFlags());
				case FlagSet15.Trimming:
					return (int)element.LookupShaderTrimming().ToFlags();
				case FlagSet15.HotkeyPrefix:
					return (int)element.LookupHotKeyPrefix().ToFlags();
				case FlagSet15.JustifyMask:
					return (int)element.LookupJustifyMask();
				case FlagSet15.Wrap:
					return (int)element.LookupWrapFormat();
				case FlagSet15.Digits:
					return ValueSource.ToFormatFlags(element.LookupDigitFormat());
				case FlagSet15.Direction:
					return (int)element.LookupDirectionFormat();
			}
			// Reached only when the flag matches none of the nine handled kinds.
			throw new InvalidOperationException(StringTable2.Lookup(-2076759819));
		}
	}
