using System;
using Aspose.Css.Model.Type;

/// <summary> Formatter class </summary>
internal sealed class AnimationDirectionConverter : EnumConverterBase<AnimationDirection>
{
	/// <summary> Write AnimationDirection </summary>
	///
	/// <param name="v"> AnimationDirection </param>
	public override string ToString( AnimationDirection v )
	{
		// Gives the CSS keyword for each defined member; any other value throws instead of
		// returning a string.
		switch( v )
		{
			case AnimationDirection.Normal:

				return "normal";

			case AnimationDirection.Reverse:

				return "reverse";

			case AnimationDirection.Alternate:

				return "alternate";

			case AnimationDirection.AlternateReverse:

				return "alternate-reverse";

			default:

				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary> Try Parse AnimationDirection </summary>
	///
	/// <param name="s"> </param>
	/// <param name="r"> optput directon </param>
	///
	/// <returns> true if parsed successfuly; an unknown value throws <see cref="ArgumentException"/> </returns>
	public override bool TryParse( string s, out AnimationDirection r )
	{
		// Matching ignores case through the current culture's ToLower. Despite the method name,
		// unknown input throws instead of returning false, and a null string throws from ToLower.
		switch( s.ToLower() )
		{
			case "normal":

				r = AnimationDirection.Normal;

				return true;
			case "reverse":

				r = AnimationDirection.Reverse;

				return true;
			case "alternate":

				r = AnimationDirection.Alternate;

				return true;
			case "alternate-reverse":

				r = AnimationDirection.AlternateReverse;

				return true;
		}
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}
