/*
 * Stores a byte array under a name and writes a body of string-table entries, including the name
 * with one substring replaced and the byte count.
 */
using System;
internal sealed class EmbeddedResource : cul {
	private string name;
	private int length;
	internal EmbeddedResource(cro a, byte[] b, string e) : base(a) {
		this.name = e;
		this.length = b.Length;
		this.aing(b, 0, b.Length);
	}
	internal override void WriteBody(alq a) {
		a.buzx(StringTable.buhs(-1669342739), StringTable.buhs(-1669344494));
		a.buzx(StringTable.buhs(-1669342972), StringTable.buhs(-1669527630) + this.name.Replace(StringTable.buhs(-1669527630), StringTable.buhs(-1669344474)));
		a.buzx(StringTable.buhs(-1669344464));
		a.bvaa();
		a.buzx(StringTable.buhs(-1669344335), this.length);
		a.bvab();
	}
}
