/*
 * Converts between 18 CursorType values and their lowercase keyword text. ToString and TryParse
 * use the same keywords, so every value that ToString writes parses back to the same member.
 */
using System;
using Aspose.Css.Model.Type;

/// <summary> Formatter class </summary>
internal sealed class CursorTypeConverter : EnumConverterBase<CursorType>
{
	/// <summary> Write CursorType </summary>
	///
	/// <param name="v"> CursorType </param>
	public override string ToString(CursorType v)
	{
		// Enum values outside the eighteen named cases, such as an arbitrary number cast to
		// CursorType, fall through to default and throw.
		switch( v )
		{
			case CursorType.Auto:

				return "auto";

			case CursorType.Crosshair:

				return "crosshair";

			case CursorType.Default:

				return "default";

			case CursorType.Pointer:

				return "pointer";

			case CursorType.Move:

				return "move";

			case CursorType.EResize:

				return "e-resize";

			case CursorType.NeResize:

				return "ne-resize";

			case CursorType.NWResize:

				return "nw-resize";

			case CursorType.NResize:

				return "n-resize";

			case CursorType.SeResize:

				return "se-resize";

			case CursorType.SWResize:

				return "sw-resize";

			case CursorType.SResize:

				return "s-resize";

			case CursorType.WResize:

				return "w-resize";

			case CursorType.Text:

				return "text";

			case CursorType.Wait:

				return "wait";

			case CursorType.Progress:

				return "progress";
			case CursorType.Help:

				return "help";

			case CursorType.Url:

				// Only the bare keyword "url" is written; no address text is produced here.
				return "url";

			default:

				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary> Try Parse CursorType </summary>
	///
	/// <param name="s"> </param>
	/// <param name="r"> optput directon </param>
	///
	/// <returns> true if parsed successfuly; an unknown value throws <see cref="ArgumentException"/> </returns>
	public override bool TryParse( string s, out CursorType r )
	{
		// Lowercasing first makes matching case-insensitive: "E-Resize" becomes "e-resize" and
		// yields EResize. A null s throws NullReferenceException here, before any case is tried.
		switch( s.ToLower() )
		{
			// After lowercasing, the keyword must match exactly, so text with surrounding spaces
			// such as " auto" falls through to the throw.
			case "auto":
                r = CursorType.Auto;
                return true;
			case "crosshair":

                r = CursorType.Crosshair;
                return true;
			case "default":
                r = CursorType.Default;
                return true;

			case "pointer":
                r = CursorType.Pointer;
                return true;

			case "move":
                r = CursorType.Move;
                return true;

			case "e-resize":
                r = CursorType.EResize;
                return true;

			case "ne-resize":

                r = CursorType.NeResize;
                return true;

			case "nw-resize":

                r = CursorType.NWResize;
                return true;

			case "n-resize":

                r = CursorType.NResize;
                return true;

			case "se-resize":

                r = CursorType.SeResize;
                return true;

			case "sw-resize":

                r = CursorType.SWResize;
                return true;

			case "s-resize":

                r = CursorType.SResize;
                return true;

			case "w-resize":

                r = CursorType.WResize;
                return true;

			case "text":

                r = CursorType.Text;
                return true;

			case "wait":

                r = CursorType.Wait;
                return true;
			case "progress":

                r = CursorType.Progress;
                return true;

			case "help":

                r = CursorType.Help;
                return true;

			case "url":

                r = CursorType.Url;
                return true;

		}
		// Only unmatched text reaches this line. Because the method throws instead of returning
		// false, a caller must catch ArgumentException to handle bad input.
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}
