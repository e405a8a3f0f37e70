/*
 * Element pairing a required key with an optional value. It can be built directly, from an
 * ArgumentList whose first item is the key and optional second item the value, or from a record
 * reader. ToSyntax emits the key, then the value.
 */
using System;
internal sealed class KeyValueTag : Element {
	private readonly SecondaryKeyPart key;
	private readonly ArgumentListBase value;
	public KeyValueTag(SecondaryKeyPart a, ArgumentListBase b) {
		if (a == null) {
			throw new System.ArgumentNullException(StringTable.buhs(-1670092099));
		}
		this.key = a;
		this.value = b;
	}
	private KeyValueTag(ArgumentList a) {
		this.key = SecondaryKeyPart.avas(a[0]);
		if (a.agts() > 1) {
			this.value = a[1].ToSyntax();
		}
	}
	public static KeyValueTag FromDocument(RecordReader a, bool b) {
		return KeyValueTag.FromObject(ArgumentList.bqfx(a, b));
	}
	public static KeyValueTag FromObject(object a) {
		// Null and existing KeyValueTag instances pass through unchanged; anything other than an
		// ArgumentList throws ArgumentException.
		if (a == null || a is KeyValueTag) {
			return (KeyValueTag)a;
		}
		if (a is ArgumentList) {
			return new KeyValueTag((ArgumentList)a);
		}
		throw new System.ArgumentException(StringTable.buhs(-1670114424) + Constants2.bzcm(a), StringTable.buhs(-1670092090));
	}
	public SecondaryKeyPart GetKey() {
		return this.key;
	}
	public ArgumentListBase GetValue() {
		return this.value;
	}
	public override ArgumentListBase ToSyntax() {
		ItemSource items = new ItemSource(new Element[] { this.key });
		items.lmi(new Element[] { this.value });
		return new EnvelopeWriter(items);
	}
}
