/*
 * Reads parameters from the packet's argument list, derives a key from the caller's hasher and
 * runs the packet bytes through a keyed transform. The output is hashed and handed back to the
 * base class.
 */
using System;
internal sealed class DecryptingReader : cuq {
	private readonly Packet packet;
	internal DecryptingReader(Packet a, IPdfElement b) : base(a.aadu(), b) {
		this.packet = a;
		this.aioe = new bxq();
	}
	public KeyContext GetDocumentInfo() {
		return this.packet.aadt();
	}
	public override jvh Decrypt(IEquatable a) {
		try {
			ArgumentList args = (ArgumentList)KeyContext.akjg(this.packet.aadu()).akjj();
			byte[] bytes = this.packet.aadv().bemn();
			string text = LabelProperty.bbhh(args[0]).bbhh();
			KeyedTransform transform = hez.bipb(TextEncoding.afeg.afem(text));
			byte[] bytes2 = ByteBuffer.bemm(args[1]).bemn();
			// The key comes from the first argument's text and is wrapped with the second
			// argument's bytes before the transform is initialised.
			IEquatable key = ((StringHasherBase)a).anqi(text);
			key = new WrappedStream(key, bytes2);
			transform.abdg(false, key);
			HashResult hash = cdd.afgs(this.aioi(), transform.abdh(bytes, 0, bytes.Length));
			return this.aioi(hash);
		} catch (cxb ex) {
			throw new bnt(StringTable.buhs(-1669922207), ex);
		} catch (aoi ex) {
			throw new bnt(StringTable.buhs(-1669922177), ex);
		}
	}
}
