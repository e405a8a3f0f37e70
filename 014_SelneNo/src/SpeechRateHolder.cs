/*
 * Style value that pairs a speech rate with an optional voice measure; HasNoVoice reports true
 * when the voice is null.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed partial class SpeechRateHolder : StyleValueBase {
	readonly SpeechRate rate;
	readonly CssMeasure voice;

	internal static SpeechRateHolder Create(ValueCodeBase value) {
		return new SpeechRateHolder(value);
	}

	public bool HasNoVoice() {
		return voice == null;
	}

	public SpeechRate GetRate() {
		return rate;
	}

	public CssMeasure GetVoice() {
		return voice;
	}
}
