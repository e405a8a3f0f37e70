/*
 * Format of kind code 113 that accepts only kind 6, creates gsf builders and wraps key parts in
 * jhf elements. BuildData packs both coordinates of each point in an array slice into a ulong
 * array and returns it in a PackedData holder along with the point count.
 */
using System.Runtime.CompilerServices;
internal sealed class GlyphFormat : iak {
	private static readonly jrx[] UnitElements = new jrx[] { new jhf(KeyPart.bnus) };
	protected readonly gsf Factory;
	/// <summary>
	/// Base arguments match GetVersion, GetWidth, GetOffsetX and GetOffsetY (113, 9, 0, 0).
	/// </summary>
	public GlyphFormat() : base(113, 9, 0, 0) {
		this.Factory = new gsf(this, null, null);
		this.aapy = this.WrapValue(new KeyPart(1, hou.bldv(StringTable.buhs(-1670085953))));
		this.aapz = this.WrapValue(new KeyPart(1, hou.bldv(StringTable.buhs(-1670085918))));
		this.aaqa = new KeyPart(1, hou.bldv(StringTable.buhs(-1670086090)));
		this.aaqb = KeyPart.bnut;
		this.aaqc = 6;
	}
	protected override bnl CreateInstance() {
		return new GlyphFormat();
	}
	public override bool IsValidKind(int a) {
		if (a != 6) {
			return false;
		}
		return true;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override fpv GetFactory() {
		return this.Factory;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetKindCode() {
		return 113;
	}
	public override jrx WrapValue(KeyPart a) {
		return new jhf(a);
	}
	protected internal override fpv CreateBuilder(jrx a, jrx b, bool e) {
		return new gsf(this, a, b, e);
	}
	protected internal override fpv CreateBuilderWithArray(jrx a, jrx b, jrx[] e, bool g) {
		return new gsf(this, a, b, e, g);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsReadOnly() {
		return false;
	}
	public int GetVersion() {
		return 113;
	}
	public bool SupportsSharing() {
		return true;
	}
	public int GetWidth() {
		return 9;
	}
	public int GetOffsetX() {
		return 0;
	}
	public int GetOffsetY() {
		return 0;
	}
	public override ISizedList BuildData(fpv[] a, int b, int e) {
		// Sized as count times two coordinates times two ulongs.
		ulong[] array = new ulong[e * 2 * 2];
		int num = 0;
		// Reads points a[b] through a[b+e-1]. For e = 3 the array holds 12 ulongs, with point i's
		// coordinates at offsets 4i and 4i+2.
		for (int i = 0; i < e; i++) {
			fpv point = a[b + i];
			gvv.bgow(((jhf)point.azdl()).bwju, 0, array, num);
			num += 2;
			gvv.bgow(((jhf)point.azdm()).bwju, 0, array, num);
			num += 2;
		}
		return new GlyphFormat.PackedData(this, array, e);
	}
	private sealed class PackedData : eri {
		private readonly GlyphFormat owner;
		private readonly ulong[] data;
		private readonly int count;
		internal PackedData(GlyphFormat a, ulong[] b, int e) {
			this.owner = a;
			this.data = b;
			this.count = e;
		}
	}
}
