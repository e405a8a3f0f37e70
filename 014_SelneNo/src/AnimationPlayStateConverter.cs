/*
 * Converts AnimationPlayState to and from text. Both directions use the same two looked-up
 * strings, so the output of ToString parses back to the value it came from.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class AnimationPlayStateConverter : EnumConverterBase<AnimationPlayState>
{
    public AnimationPlayStateConverter() : base()
		{
		}

    public override string ToString(AnimationPlayState value)
		{
			if (value == AnimationPlayState.Running)
			{
				return StringTable.GetString(1522926646);
			}
			if (value != AnimationPlayState.Paused)
			{
				throw new ArgumentException(StringTable.GetString(1522930929));
			}
			return StringTable.GetString(1522926628);
		}

        public override bool TryParse(string value, out AnimationPlayState result)
		{
			// The input is lowercased first, so a null value throws here. Input that matches
			// neither string throws ArgumentException, so this method never returns false.
			string text = value.ToLower();
			if (text == StringTable.GetString(1522926646))
			{
				result = AnimationPlayState.Running;
				return true;
			}
			if (text == StringTable.GetString(1522926628))
			{
				result = AnimationPlayState.Paused;
				return true;
			}
			throw new ArgumentException(StringTable.GetString(1522928160));
		}
    }
