/*
 * A sequential-layout struct holding a count and byte and short arrays, each exposed as a
 * serialized property. Nothing here ties the count to either array's length.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct RasterData2 {
	
	private int count;
	
	private byte[] bytes;
	
	private short[] shorts;
	
	[Serialized]
	public int Count {
		get {
			return this.count;
		}
		set {
			this.count = value;
		}
	}
	
	[Serialized]
	public byte[] Bytes {
		get {
			return this.bytes;
		}
		set {
			this.bytes = value;
		}
	}
	
	[Serialized]
	public short[] Shorts {
		get {
			return this.shorts;
		}
		set {
			this.shorts = value;
		}
	}
}
