/*
 * Nine internal classes serve drawing, table styling, XML output, block encryption and layout.
 * ShadowFormat keeps two offsets, a blur value and a layout block, and maps nine fixed
 * combinations of them to ShadowType presets in both directions. TableStyleApplier takes attribute
 * writes from a conditional table style and sends border-slot writes through a priority check
 * before storing them in efzt. AuthenticatedCipherStream buffers associated text and data until
 * DoFinal, then runs counter-mode encryption with a chained MAC, and either appends a tag or
 * checks one. ShapeBounds keeps an optional position range and a list of items, and turns them
 * into entries and a boundary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal sealed class ShadowFormat : AbstractElement {
	private double distanceX;
	private double distanceY;
	/// <summary>
	/// The constructor configures this block. MemberwiseClone in Clone would leave both objects
	/// sharing it, so Clone replaces the clone's reference with the result of aemr.
	/// </summary>
	private Block2 cachedLayout = new tkb();
	/// <summary>
	/// A new instance has both distances at 0 and this blur. No preset in GetShadowType matches
	/// DistanceX 0, so a fresh object reports ShadowMixed.
	/// </summary>
	private LiteralValue blur = new LiteralValue(0.0);
	internal ShadowFormat() {
		cachedLayout.cajk(new FadeEffect());
		cachedLayout.cajl().dxnx(0.5);
	}
	/// <summary>
	/// The cast works only because base.Equals returned true first. Distances are compared with
	/// MathUtil.adye rather than ==, while layout and blur use object.Equals, so two null layouts
	/// count as equal.
	/// </summary>
	public override bool Equals(object obj) {
		if (!base.Equals(obj)) {
			return false;
		}
		ShadowFormat obj2 = (ShadowFormat)obj;
		return object.Equals(obj2.GetCachedLayout(), this.GetCachedLayout()) && object.Equals(obj2.Blur(), this.Blur()) && MathUtil.adye(obj2.DistanceX(), this.DistanceX()) && MathUtil.adye(obj2.DistanceY(), this.DistanceY());
	}

	/// <summary>
	/// Combines the base hash, the layout hash (skipped when the layout is null), both distances
	/// and the blur's bpaa value with XOR.
	/// </summary>
	public override int GetHashCode() {
		int num = base.GetHashCode();
		if (this.GetCachedLayout() != null) {
			num ^= this.GetCachedLayout().GetHashCode();
		}

		num ^= this.DistanceX().GetHashCode();
		num ^= this.Blur().bpaa().GetHashCode();
		return num ^ this.DistanceY().GetHashCode();
	}

	[SpecialName]
	internal override bool IsAnchored() => true;
	internal override AbstractElement Clone() {
		ShadowFormat obj = (ShadowFormat)MemberwiseClone();
		if (cachedLayout != null) {
			obj.cachedLayout = cachedLayout.aemr();
		}

		return obj;
	}

	[SpecialName]
	internal override qc GetKind() => qc.Shadow;

	[SpecialName]
	[xyy]
	internal override Block2 GetCachedLayout() => cachedLayout;

	[SpecialName]
	internal override void SetCachedLayout(Block2 value) {
		cachedLayout = value;
	}

	/// <summary>
	/// The double overload sets distanceX.
	/// </summary>
	internal double DistanceX() => distanceX;
	internal void DistanceX(double value) {
		distanceX = value;
	}

	internal LiteralValue Blur() => blur;
	/// <summary>
	/// Despite its name, this LiteralValue overload replaces blur, not distanceX. Every
	/// DistanceX(new LiteralValue(...)) call in HasShadow therefore sets the blur.
	/// </summary>
	internal void DistanceX(LiteralValue value) {
		blur = value;
	}

	internal double DistanceY() => distanceY;
	internal void DistanceY(double value) {
		distanceY = value;
	}

	[SpecialName]
	internal override ShadowType GetShadowType() {
		// Each test needs exact double equality on both distances and on the blur's bpaa value,
		// and the first match wins. If bpaa reports the value given to the LiteralValue
		// constructor, HasShadow(Shadow30) followed by this method gives back Shadow30.
		// HasShadow(Shadow34) sets only DistanceX to 114300, so it reads back as Shadow34 only
		// while DistanceY and the blur are already 0, as on a fresh instance.
		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(13500000.0)) {
			return ShadowType.Shadow30;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(16200000.0)) {
			return ShadowType.Shadow31;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(18900000.0)) {
			return ShadowType.Shadow32;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(1.08E+07)) {
			return ShadowType.Shadow33;
		}

		if (DistanceX().Equals(114300.0) && DistanceY().Equals(0.0) && Blur().bpaa().Equals(0.0)) {
			return ShadowType.Shadow34;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(0.0)) {
			return ShadowType.Shadow35;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(8100000.0)) {
			return ShadowType.Shadow36;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(5400000.0)) {
			return ShadowType.Shadow37;
		}

		if (DistanceX().Equals(63500.0) && DistanceY().Equals(50800.0) && Blur().bpaa().Equals(2700000.0)) {
			return ShadowType.Shadow38;
		}

		return ShadowType.ShadowMixed;
	}

	[SpecialName]
	internal override void ApplyShadowType(ShadowType value) {
		// The bool from HasShadow is dropped, so an unlisted value is ignored without any signal.
		HasShadow(value);
	}

	/// <summary>
	/// Unlisted values return false and change nothing. Shadow34 sets only DistanceX and clears the
	/// layout through cajk(null).
	/// </summary>
	internal override bool HasShadow(ShadowType value) {
		switch (value) {
			case ShadowType.Shadow30:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(13500000.0));
				break;
			case ShadowType.Shadow31:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(16200000.0));
				break;
			case ShadowType.Shadow32:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(18900000.0));
				break;
			case ShadowType.Shadow33:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(1.08E+07));
				break;
			case ShadowType.Shadow34:
				DistanceX(114300.0);
				GetCachedLayout().cajk(null);
				break;
			case ShadowType.Shadow35:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(0.0));
				break;
			case ShadowType.Shadow36:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(8100000.0));
				break;
			case ShadowType.Shadow37:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(5400000.0));
				break;
			case ShadowType.Shadow38:
				DistanceX(63500.0);
				DistanceY(50800.0);
				DistanceX(new LiteralValue(2700000.0));
				break;
			default:
				return false;
		}

		return true;
	}
}

/// <summary>
/// Calls must come in order. GetBytes stores keyInfo, SetBytes stores blob, and GetPayload reads
/// both. If GetPayload runs before GetBytes, keyInfo is still null and the bzzg call throws
/// NullReferenceException.
/// </summary>
internal sealed class BinaryKeyHolder : IBinaryContent {
	protected readonly ojl source;
	protected KeyPair keyInfo;
	protected bif blob;
	public BinaryKeyHolder(ojl producer) {
		source = producer;
	}

	public byte[] GetBytes() {
		keyInfo = source.dczw();
		return source.dczw((bif)keyInfo.bzzf());
	}

	public void SetBytes(byte[] value) {
		blob = source.dczx(value);
	}

	public IBinaryWriter GetPayload() {
		return source.dczw((vys)keyInfo.bzzg(), blob);
	}
}

internal sealed class ParserContext {
	private readonly vtz shapeContainer;
	private readonly ItemView drawingML;
	private readonly oco dml2010;
	/// <summary>
	/// All three references are readonly and set only here. Root returns shapeContainer, Owner
	/// returns drawingML and Parent returns dml2010.
	/// </summary>
	internal ParserContext(ItemView drawingML, vtz shapeContainer, oco dml2010) {
		this.drawingML = drawingML;
		this.shapeContainer = shapeContainer;
		this.dml2010 = dml2010;
	}

	public vtz Root() => shapeContainer;
	public ItemView Owner() => drawingML;
	public oco Parent() => dml2010;
}

internal sealed class TableStyleApplier : tnn, ppq {
	private TableStyleKind styleKind;
	public TableStyleApplier() {
	}

	/// <summary>
	/// Does nothing unless efzs.dbur finds a style for this kind and fcwr returns true. styleKind
	/// must be set before eekw runs, because dkrw reads it to choose how each write is routed.
	/// </summary>
	protected override void ApplyStyle(TableStyleKind source) {
		ZenbeMex.ConditionalStyle conditionalStyle = efzs.dbur(source);
		if (conditionalStyle != null && conditionalStyle.fcwr()) {
			styleKind = source;
			conditionalStyle.fcwq().eekw(efzt, this);
		}
	}

	/// <summary>
	/// Row kinds check the row slot group (3210/3120/3140) and column kinds check the column group
	/// (3200/3110/3130). Banding kinds also check the opposite group when dbvk or dbvl is above 1.
	/// A write that no check claims, including every write for other style kinds, goes straight
	/// into efzt.
	/// </summary>
	void ppq.dkrw(AttributeContainer collection, int index, object item) {
		switch (styleKind) {
			case TableStyleKind.FirstRow:
			case TableStyleKind.LastRow:
				if (ResolveRowConflict(index, item)) {
					return;
				}

				break;
			case TableStyleKind.FirstColumn:
			case TableStyleKind.LastColumn:
				if (ResolveColumnConflict(index, item)) {
					return;
				}

				break;
			case TableStyleKind.OddRowBanding:
			case TableStyleKind.EvenRowBanding:
				if (ResolveRowConflict(index, item)) {
					return;
				}

				if (efzs.dbvk() > 1 && ResolveConflict(index, item, 3200, 3110, 3130, efzs.dbvg(), efzs.dbvh())) {
					return;
				}

				break;
			case TableStyleKind.OddColumnBanding:
			case TableStyleKind.EvenColumnBanding:
				if (ResolveColumnConflict(index, item)) {
					return;
				}

				if (efzs.dbvl() > 1 && ResolveConflict(index, item, 3210, 3120, 3140, efzs.dbvi(), efzs.dbvj())) {
					return;
				}

				break;
		}

		efzt[index] = item;
	}

	private bool ResolveRowConflict(int index, object item) => ResolveConflict(index, item, 3210, 3120, 3140, efzs.dbvc(), efzs.dbvd());
	private bool ResolveColumnConflict(int index, object item) => ResolveConflict(index, item, 3200, 3110, 3130, efzs.dbve(), efzs.dbvf());
	/// <summary>
	/// Returns true whenever index is one of the three slots, so the caller skips its plain write,
	/// even if nothing was stored. A write to idxFirst or idxSecond is kept only when that side has
	/// priority. Example for a write to idxShared with both flags false: item goes to idxSecond,
	/// and ((Border)item).fcqt() goes to idxFirst. With only secondTakesPrio true, item goes to
	/// idxFirst unchanged. With both flags true, the shared write is dropped.
	/// </summary>
	private bool ResolveConflict(int index, object item, int idxShared, int idxFirst, int idxSecond, bool firstTakesPrio, bool secondTakesPrio) {
		if (index == idxFirst) {
			if (firstTakesPrio) {
				efzt[idxFirst] = item;
			}

			return true;
		}

		if (index == idxSecond) {
			if (secondTakesPrio) {
				efzt[idxSecond] = item;
			}

			return true;
		}

		if (index == idxShared) {
			bool itemOverriden = false;
			if (!secondTakesPrio) {
				efzt[idxSecond] = item;
				itemOverriden = true;
			}

			if (!firstTakesPrio) {
				// The Border cast happens only when item was already placed in idxSecond. In that
				// case item must be a Border, or the cast throws InvalidCastException.
				object overridingItem = itemOverriden ? ((Border)item).fcqt() : item;
				efzt[idxFirst] = overridingItem;
			}

			return true;
		}

		return false;
	}
}

internal sealed class XmlDocumentSaver : wuv {
	public XmlDocumentSaver(hes response) : base(response) {
	}

	internal void Save(string filename) {
		// The path is fixed before XmlWriter.Create, because Create needs a full file name.
		filename = NormalizePath(filename);
		XmlWriterSettings settings = new XmlWriterSettings() {
			Indent = true,
			Encoding = Encoding.UTF8
		};
		using (XmlWriter writer = XmlWriter.Create(filename, settings)) {
			// The serializer's type comes from ewma().bqnf(), but the object it writes is
			// ewma().bqmy(). The type of the first must accept the second.
			var ser = new System.Xml.Serialization.XmlSerializer(ewma().bqnf().GetType());
			ser.Serialize(writer, ewma().bqmy());
			wuv.ewma(filename);
		}
	}

	private static string NormalizePath(string filename) {
		// A null or empty name becomes a default name from StringTable. A relative path is
		// resolved through thn.eevt, and a rooted path is returned unchanged.
		if (string.IsNullOrEmpty(filename)) {
			filename = StringTable.cgza(1247027819);
		}

		if (!Path.IsPathRooted(filename)) {
			filename = thn.eevt(filename);
		}

		return filename;
	}
}

internal sealed class AuthenticatedCipherStream : lzn, heg {
	private BlockCipher cipher;
	/// <summary>
	/// macSize is counted in bytes. It equals the block size until Init sets it from the
	/// parameters.
	/// </summary>
	private int macSize;
	private bool forEncryption;
	private byte[] initialAssociatedText;
	private byte[] macBlock;
	private byte[] macState;
	private byte[] nonce;
	private byte[] block0;
	private byte[] buffer;
	private byte[] counter;
	private byte[] counterStep;
	public AuthenticatedCipherStream(BlockCipher cipher) : this(cipher, 4) {
	}

	private readonly MemoryStream associatedText = new MemoryStream();
	private readonly MemoryStream data = new MemoryStream();
	private int lengthSize = 4;
	/// <summary>
	/// Every working array is one cipher block long. Any lengthFieldSize other than 4, 6 or 8
	/// throws ArgumentException.
	/// </summary>
	public AuthenticatedCipherStream(BlockCipher cipher, int lengthFieldSize) {
		this.cipher = cipher;
		macSize = cipher.yxz();
		nonce = new byte[cipher.yxz()];
		initialAssociatedText = new byte[cipher.yxz()];
		macBlock = new byte[cipher.yxz()];
		macState = new byte[cipher.yxz()];
		block0 = new byte[cipher.yxz()];
		buffer = new byte[cipher.yxz()];
		counter = new byte[cipher.yxz()];
		counterStep = new byte[cipher.yxz()];
		SetLengthSize(lengthFieldSize);
	}

	/// <summary>
	/// LengthBytes is the number of bytes taken from WriteInt's output. The MAC bit limits apply
	/// only to BinaryPayload parameters.
	/// </summary>
	private static readonly int LengthBytes = 4;
	private static readonly int BitsPerByte = 8;
	private static readonly int MaxMacBits = 512;
	private static readonly int MinMacBits = 64;
	private void SetLengthSize(int size) {
		switch (size) {
			case 4:
			case 6:
			case 8:
				break;
			default:
				throw new ArgumentException(StringTable.cgza(1246156276));
		}

		lengthSize = size;
	}

	/// <summary>
	/// For BinaryPayload, GetLength is in bits and must be a multiple of 8 from 64 to 512, so 128
	/// gives macSize 16. Its extra data becomes associated text that is added back on every Reset.
	/// ByteBlock uses a full-block MAC and no initial associated text. Any other type throws.
	/// </summary>
	public void Init(bool forEncryption, BinaryItemBase parameters) {
		BinaryItemBase key2;
		if (parameters is BinaryPayload payload) {
			if (payload.GetLength() > MaxMacBits || payload.GetLength() < MinMacBits || payload.GetLength() % 8 != 0) {
				throw new ArgumentException(StringTable.cgza(1246156171));
			}

			nonce = payload.GetData();
			macSize = payload.GetLength() / BitsPerByte;
			initialAssociatedText = payload.GetExtraData();
			key2 = payload.GetDescriptor();
		} else if (parameters is ByteBlock block) {
			nonce = block.ToArray();
			macSize = cipher.yxz();
			initialAssociatedText = null;
			key2 = block.GetInner();
		} else {
			throw new ArgumentException(StringTable.cgza(1246156138));
		}

		macBlock = new byte[macSize];
		this.forEncryption = forEncryption;
		// The cipher is initialized with true in both modes, because decryption here also uses
		// only forward block calls, for the keystream and the MAC.
		cipher.yxy(true, key2);
		// Only byte 0 of counterStep is 1, so each counter step adds 1 to counter[0] alone,
		// wrapping from 0xFF to 0x00 with no carry into byte 1.
		counterStep[0] = 1;
		if (initialAssociatedText != null) {
			byte[] array = initialAssociatedText;
			AppendAad(array, 0, array.Length);
		}
	}

	[SpecialName]
	public string Name() => cipher.yxy() + StringTable.cgza(1246156111);

	public int BlockSize() => cipher.yxz();

	[SpecialName]
	public BlockCipher Cipher() => cipher;

	/// <summary>
	/// Both AppendAad overloads only buffer bytes. They are used in ProcessBlocks and then cleared
	/// by Reset.
	/// </summary>
	public void AppendAad(byte input) {
		associatedText.WriteByte(input);
	}

	public void AppendAad(byte[] inBytes, int inOff, int len) {
		associatedText.Write(inBytes, inOff, len);
	}

	/// <summary>
	/// The associated text must be at least one block and a whole number of blocks. With 16-byte
	/// blocks, a 16-byte nonce and lengthSize 4, block0 gets nonce bytes 0–10, then the 4-byte
	/// aadLength at bytes 11–14, then the flags byte at 15. Block0 is encrypted to start macState,
	/// then the length block and each input block are XORed in and encrypted in turn.
	/// </summary>
	private void CalculateMac(byte[] inBytes, int inOff, int len, int aadLength) {
		if (len - inOff < cipher.yxz()) {
			throw new ArgumentException(StringTable.cgza(1246156091));
		}

		if (len % cipher.yxz() != 0) {
			throw new ArgumentException(StringTable.cgza(1246156059));
		}

		Array.Copy(nonce, 0, block0, 0, nonce.Length - lengthSize - 1);
		WriteInt(aadLength, buffer, 0);
		Array.Copy(buffer, 0, block0, nonce.Length - lengthSize - 1, LengthBytes);
		block0[block0.Length - 1] = BuildFlags(true, macSize);
		cipher.yxy(block0, 0, macState, 0);
		WriteInt(len, buffer, 0);
		if (len <= cipher.yxz() - lengthSize) {
			for (int i = 0; i < len; i++) {
				buffer[i + lengthSize] ^= inBytes[inOff + i];
			}

			for (int i = 0; i < cipher.yxz(); i++) {
				macState[i] ^= buffer[i];
			}

			cipher.yxy(macState, 0, macState, 0);
			return;
		}

		for (int i = 0; i < cipher.yxz(); i++) {
			macState[i] ^= buffer[i];
		}

		cipher.yxy(macState, 0, macState, 0);
		// Blocks are chained by XOR followed by an in-place encryption of macState, so every block
		// affects the final state.
		int num2 = len;
		while (num2 != 0) {
			for (int i = 0; i < cipher.yxz(); i++) {
				macState[i] ^= inBytes[i + inOff];
			}

			cipher.yxy(macState, 0, macState, 0);
			inOff += cipher.yxz();
			num2 -= cipher.yxz();
		}
	}

	/// <summary>
	/// Input is only buffered, so this returns 0 and leaves outBytes untouched. All output comes
	/// from DoFinal.
	/// </summary>
	public int ProcessByte(byte input, byte[] outBytes, int outOff) {
		data.WriteByte(input);
		return 0;
	}

	public int ProcessBytes(byte[] inBytes, int inOff, int len, byte[] outBytes, int outOff) {
		ValidationHelper.ThrowIfCorruptRange(inBytes, inOff, len, StringTable.cgza(1247082355));
		data.Write(inBytes, inOff, len);
		return 0;
	}

	public int ProcessBlocks(byte[] inBytes, int inOff, int len, byte[] outBytes, int outOff) {
		ValidationHelper.ThrowIfCorruptRange(inBytes, inOff, len, StringTable.cgza(1247082355));
		ValidationHelper.ThrowIfUnsupportedRange(outBytes, outOff, len, StringTable.cgza(1247080644));
		int num;
		if (associatedText.Length > 0) {
			byte[] aadBuffer = associatedText.GetBuffer();
			int num2 = Convert.ToInt32(associatedText.Length);
			// The value passed as aadLength is the length of the buffered data, less the tag
			// length when decrypting.
			num = Convert.ToInt32(data.Length) - (forEncryption ? 0 : macSize);
			CalculateMac(aadBuffer, 0, num2, num);
		}

		// Encryption example with 16-byte blocks, len 32 and macSize 16: two blocks are encrypted,
		// the next keystream block is XORed with macState to form a 16-byte tag at the end, and 48
		// is returned. This matches FinalOutputSize.
		if (forEncryption) {
			ValidationHelper.ThrowIfCorrupt(len % cipher.yxz() != 0, StringTable.cgza(1246156039));
			UpdateMac(inBytes, inOff, len);
			cipher.yxy(nonce, 0, counter, 0);
			num = len;
			while (num > 0) {
				ProcessBlock(inBytes, inOff, outBytes, outOff);
				num -= cipher.yxz();
				inOff += cipher.yxz();
				outOff += cipher.yxz();
			}

			for (num = 0; num < counterStep.Length; num++) {
				counter[num] = (byte)(counter[num] + counterStep[num]);
			}

			cipher.yxy(counter, 0, buffer, 0);
			for (num = 0; num < macSize; num++) {
				outBytes[outOff + num] = (byte)(buffer[num] ^ macState[num]);
			}

			// macBlock keeps the raw chained MAC state, not the masked tag that was written out.
			Array.Copy(macState, 0, macBlock, 0, macSize);
			Reset();
			return len + macSize;
		}

		// Decryption example with 16-byte blocks, macSize 8 and len 40: two full blocks are
		// processed, and the last 8 bytes are unmasked with the next keystream block. The MAC is
		// then recomputed over outBytes from index 0 up to the tag and compared with the received
		// tag. A mismatch throws ProcessingException4, and otherwise 32 is returned.
		ValidationHelper.ThrowIfCorrupt((len - macSize) % cipher.yxz() != 0, StringTable.cgza(1246156039));
		cipher.yxy(nonce, 0, counter, 0);
		num = len / cipher.yxz();
		for (int i = 0; i < num; i++) {
			ProcessBlock(inBytes, inOff, outBytes, outOff);
			inOff += cipher.yxz();
			outOff += cipher.yxz();
		}

		if (len > inOff) {
			for (int i = 0; i < counterStep.Length; i++) {
				counter[i] = (byte)(counter[i] + counterStep[i]);
			}

			cipher.yxy(counter, 0, buffer, 0);
			for (int i = 0; i < macSize; i++) {
				outBytes[outOff + i] = (byte)(buffer[i] ^ inBytes[inOff + i]);
			}

			outOff += macSize;
		}

		for (int i = 0; i < counterStep.Length; i++) {
			counter[i] = (byte)(counter[i] + counterStep[i]);
		}

		cipher.yxy(counter, 0, buffer, 0);
		Array.Copy(outBytes, outOff - macSize, buffer, 0, macSize);
		UpdateMac(outBytes, 0, outOff - macSize);
		Array.Copy(macState, 0, macBlock, 0, macSize);
		byte[] array = new byte[macSize];
		Array.Copy(buffer, 0, array, 0, macSize);
		if (!ArrayComparer.bxfw(macBlock, array)) {
			throw new ProcessingException4(StringTable.cgza(1246156291));
		}

		Reset();
		return len - macSize;
	}

	/// <summary>
	/// Each step reads one full block, so len should be a multiple of the block size.
	/// </summary>
	private void UpdateMac(byte[] inBytes, int inOff, int len) {
		int num = cipher.yxz();
		int inPos = len;
		while (inPos > 0) {
			for (int i = 0; i < num; i++) {
				macState[i] ^= inBytes[inOff + i];
			}

			cipher.yxy(macState, 0, macState, 0);
			inPos -= num;
			inOff += num;
		}
	}

	/// <summary>
	/// The counter is raised before use. The first data block therefore uses the encrypted nonce
	/// with byte 0 increased by one.
	/// </summary>
	private void ProcessBlock(byte[] inBytes, int inOff, byte[] outBytes, int outOff) {
		for (int i = 0; i < counterStep.Length; i++) {
			counter[i] = (byte)(counter[i] + counterStep[i]);
		}

		cipher.yxy(counter, 0, buffer, 0);
		for (int i = 0; i < cipher.yxz(); i++) {
			outBytes[outOff + i] = (byte)(buffer[i] ^ inBytes[inOff + i]);
		}
	}

	/// <summary>
	/// Sends all buffered data to ProcessBlocks in one call. The extra Reset also clears the
	/// buffers when ProcessBlocks throws.
	/// </summary>
	public int DoFinal(byte[] outBytes, int outOff) {
		byte[] dataBuffer = data.GetBuffer();
		int num = Convert.ToInt32(data.Length);
		int result = ProcessBlocks(dataBuffer, 0, num, outBytes, outOff);
		Reset();
		return result;
	}

	/// <summary>
	/// Valid only after a message has been processed. Before that, macBlock holds only what Init or
	/// the constructor put there.
	/// </summary>
	public byte[] GetMac() => ArrayComparer.bxfv(macBlock);

	public int UpdateOutputSize(int len) => len;

	public int FinalOutputSize(int len) => len + macSize;

	/// <summary>
	/// Leaves nonce, key and counter in place and sets counterStep[0] back to 1, so the next
	/// message runs under the same parameters. The initial associated text is added again because
	/// AppendAad data is consumed once per message.
	/// </summary>
	public void Reset() {
		ArrayComparer.bxfv(block0, 0);
		ArrayComparer.bxfv(buffer, 0);
		ArrayComparer.bxfv(counterStep, 0);
		ArrayComparer.bxfv(macState, 0);
		counterStep[0] = 1;
		data.SetLength(0L);
		associatedText.SetLength(0L);
		if (initialAssociatedText != null) {
			byte[] array2 = initialAssociatedText;
			AppendAad(array2, 0, array2.Length);
		}
	}

	private void WriteInt(int val, byte[] buf, int off) {
		// Writes the lowest byte first: 0x01020304 becomes 04 03 02 01 from off.
		buf[off + 3] = (byte)((uint)val >> 24);
		buf[off + 2] = (byte)((uint)val >> 16);
		buf[off + 1] = (byte)((uint)val >> 8);
		buf[off] = (byte)val;
	}

	/// <summary>
	/// Builds a binary digit string and parses it as base 2. The order is the associated-text bit,
	/// a piece chosen by tag size in bytes (none for sizes not listed), then lengthSize − 1 in
	/// binary, padded in front to four characters. For lengthSize 4 the last part starts as "11"
	/// before padding.
	/// </summary>
	private byte BuildFlags(bool hasAssociatedText, int tagSize) {
		StringBuilder flags = new StringBuilder();
		if (hasAssociatedText) {
			flags.Append('1');
		} else {
			flags.Append('0');
		}

		switch (tagSize) {
			case 8:
				flags.Append(StringTable.cgza(1246156004));
				break;
			case 16:
				flags.Append(StringTable.cgza(1246155986));
				break;
			case 32:
				flags.Append(StringTable.cgza(1247382354));
				break;
			case 48:
				flags.Append(StringTable.cgza(1246155976));
				break;
			case 64:
				flags.Append(StringTable.cgza(1245987067));
				break;
		}

		string text = Convert.ToString(lengthSize - 1, 2);
		while (text.Length < 4) {
			text = new StringBuilder(text).Insert(0, StringTable.cgza(1247081335)).ToString();
		}

		flags.Append(text);
		return (byte)Convert.ToInt32(flags.ToString(), 2);
	}
}

internal sealed class ShapeBounds : efg, ldf {
	private readonly qms owner;
	private readonly List<oio> items;
	private readonly vry layoutMap;
	private bool isVisible;
	private bool isLeaf;
	private bool isMarked;
	/// <summary>
	/// Positive infinity means no position is set. EffectivePosition uses maxPosition when it is
	/// finite and falls back to minPosition.
	/// </summary>
	private float minPosition = Single.PositiveInfinity;
	private float maxPosition = Single.PositiveInfinity;
	private bool autoHeight = true;
	public ShapeBounds(qms controller, vry axis) {
		owner = controller;
		layoutMap = axis;
		items = new List<oio>();
	}

	[SpecialName]
	public qms Owner() => owner;
	[SpecialName]
	public SlotKind Area() => Owner().dqma();
	[SpecialName]
	public float MinPosition() => minPosition;
	[SpecialName]
	public void MinPosition(float value) {
		// Values pass through mfb.ctqz with the owner's dqma result before they are stored, so the
		// getter may return a different value than was set.
		minPosition = mfb.ctqz(Owner().dqma(), value);
	}

	[SpecialName]
	public float MaxPosition() => maxPosition;
	[SpecialName]
	public void MaxPosition(float value) {
		maxPosition = mfb.ctqz(Owner().dqma(), value);
	}

	[SpecialName]
	public float EffectivePosition() {
		if (!float.IsInfinity(maxPosition)) {
			return maxPosition;
		}

		return minPosition;
	}

	[SpecialName]
	public float UnboundedPosition() => Single.PositiveInfinity;
	public List<oio> Items() => items;
	[SpecialName]
	public bool HasOverflow() => false;
	[SpecialName]
	public void AllowOverflow(bool value) {
	}

	public vry LayoutMap => layoutMap;
	[SpecialName]
	public bool IsVisible() => isVisible;
	[SpecialName]
	public void IsVisible(bool value) {
		isVisible = value;
	}

	[SpecialName]
	public bool IsLeaf() => isLeaf;
	[SpecialName]
	public void IsLeaf(bool value) {
		isLeaf = value;
	}

	public bool IsMarked() => isMarked;
	public void IsMarked(bool value) {
		isMarked = value;
	}

	public List<kqb> CreateEntries() {
		List<kqb> list = new List<kqb>();
		float num = EffectivePosition();
		if (float.IsInfinity(num)) {
			return list;
		}

		foreach (oio item in Items()) {
			list.Add(new bty(num, item));
		}

		return list;
	}

	/// <summary>
	/// Returns null when the bounds are not visible, when no item reports cnhe, or when no item has
	/// a finite cnha. If any item reports cnhf, the largest position is used, otherwise the
	/// smallest.
	/// </summary>
	public vml GetBoundary() {
		if (!IsVisible()) {
			return null;
		}

		if (!HasLeafItem()) {
			return null;
		}

		bool num = HasOverflowItem();
		float num2 = GetExtremePosition(num);
		if (float.IsInfinity(num2)) {
			return null;
		}

		return new vml(num2, this);
	}

	private bool HasLeafItem() {
		foreach (oio item in Items()) {
			if (item.cnhe()) {
				return true;
			}
		}

		return false;
	}

	private bool HasOverflowItem() {
		foreach (oio item in Items()) {
			if (item.cnhf()) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Infinite item positions are skipped. For positions 3, ∞ and 7, the result is 3 for the
	/// minimum and 7 for the maximum. With no finite position it stays infinite.
	/// </summary>
	private float GetExtremePosition(bool forMaxTickLabel) {
		float num = Single.PositiveInfinity;
		foreach (oio item in Items()) {
			if (!float.IsInfinity(item.cnha())) {
				if (float.IsInfinity(num)) {
					num = item.cnha();
					continue;
				}

				num = (forMaxTickLabel ? Math.Max(num, item.cnha()) : Math.Min(num, item.cnha()));
			}
		}

		return num;
	}

	public void DisableAutoHeight() {
		autoHeight = false;
	}

	/// <summary>
	/// While autoHeight is on, both positions go back to unset (infinity). After DisableAutoHeight
	/// they are set through the setters with 0 instead, and IsLeaf is cleared in both cases.
	/// </summary>
	public void ResetPosition() {
		if (autoHeight) {
			MinPosition(Single.PositiveInfinity);
			MaxPosition(Single.PositiveInfinity);
			IsLeaf(false);
		} else {
			MinPosition(0f);
			MaxPosition(0f);
			IsLeaf(false);
		}
	}
}
