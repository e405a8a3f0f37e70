/*
 * Holds an index and two strings read from a WHIP extended ASCII object. ReadObject checks the
 * token kind, then reads the index, the first string and the second string. Each of these is
 * preceded by a __n6e14171c4b5acfc8dfed2aee call on the input, and the object is then marked
 * materialized.
 */
using System;
internal sealed class PairedStringsObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject {
	private ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString firstText;
	private Int32 index;
	private ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString secondText;
	public PairedStringsObject(
	) {
		// Both strings are created here because ReadObject fills them in place through fuyu.
		SetFirstText(new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString());
		SetSecondText(new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString());
	}
	public ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString GetFirstText() {
		return  this.firstText;
	}
	protected void SetFirstText(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString value) {
		this.firstText = value;
	}
	public Int32 GetIndex() {
		return  this.index;
	}
	protected void SetIndex(Int32 value) {
		this.index = value;
	}
	public ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString GetSecondText() {
		return  this.secondText;
	}
	protected void SetSecondText(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfString value) {
		this.secondText = value;
	}
	internal override void ReadObject(WhipReader reader, IWhipDataReader input) {
		base.ReadObject(reader, input);
		// Any other token kind throws before anything is read from the input.
		if( reader.GetTokenKind() != ObjectKind.ExtendedAscii) {
			throw   new System.Exception("EMR_SETDIBITSTODEVICE corrupted!");
		}
		input.__n6e14171c4b5acfc8dfed2aee();
		this.SetIndex(input.ReadId());
		input.__n6e14171c4b5acfc8dfed2aee();
		this.GetFirstText().fuyu(input);
		input.__n6e14171c4b5acfc8dfed2aee();
		this.GetSecondText().fuyu(input);
		reader.WriteTo(input);
		this.IsMaterialized = true;
	}
}
