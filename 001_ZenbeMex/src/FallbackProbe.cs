/*
 * Serves as an encoder fallback buffer that never supplies replacement characters and only records
 * that the encoder met a character it could not encode; after encoding, callers check
 * WasFallbackTriggered to tell whether the output lost characters.
 */
using System.Diagnostics;
using System.Text;
using ZenbeMex.XAttr;

internal sealed class FallbackProbe : EncoderFallbackBuffer {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool fallbackTriggered;
	public FallbackProbe() {
	}
	public override bool Fallback(char unknownChar, int index) {
		fallbackTriggered = true;
		// Returning false gives the encoder no replacement text for the character.
		return false;
	}
	public override bool Fallback(char highSurrogate, char lowSurrogate, int index) {
		fallbackTriggered = true;
		return false;
	}
	public override char GetNextChar() {
				return '\0';
	}
	public override bool MovePrevious() {
				return false;
	}
	public override int Remaining {
		[AccessorMarker]
		get {
			return 0;
		} }
	internal bool WasFallbackTriggered() {
				return fallbackTriggered;
	}
}
