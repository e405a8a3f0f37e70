/*
 * Reads up to five bytes and picks the next handler from them. An empty stream gets a failure
 * response, the bytes "%PDF-" get ByteOrderDetector, and anything else gets ControlCodeParser.
 */
using System;
using System.Collections.Generic;
using System.Text;
internal sealed class HeaderValidator : CodecBase3 {
	internal override System.Boolean TryRead(
	) {
		return  false;
	}
	public override void Serialize(System.IO.BufferedStream stream) {
		Int32 remaining;
		Int32 current;
		Int32 i;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		System.Collections.Generic.List<System.Byte> bytes;
		System.String signature = "%PDF-";
		remaining = signature.Length;
		current = stream.ReadByte();
		if( ( current == -1)) {
			this.GetHandle().femg(new FailureResponse(this.GetHandle(), false));
			return;
		}
		// Reads no byte beyond the fifth, so a match leaves the stream just after the signature.
		while( (( current != -1) && ( remaining > 0))) {
			remaining--;
			builder.Append((System.Char)current);
			if( ( remaining > 0)) {
				current = stream.ReadByte();
			}
		}
		if( ( System.String.Compare(signature, builder.ToString(), System.StringComparison.Ordinal) == 0)) {
			this.GetHandle().femg(new ByteOrderDetector(this.GetHandle()));
			return;
		}
		// The unmatched bytes are passed on after a leading 7. For example, "GIF89" becomes 7,
		// 'G', 'I', 'F', '8', '9'.
		bytes = new System.Collections.Generic.List<System.Byte>();
		bytes.Add((System.Byte)7);
		System.String text = builder.ToString();
		for( i = 0; ( i < text.Length); i++) {
			System.Char character = text[i];
			bytes.Add((System.Byte)(System.Int32)character);
		}
		this.GetHandle().femg(new ControlCodeParser(this.GetHandle(), bytes.ToArray()));
	}
}
