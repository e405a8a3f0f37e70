/// <summary>
/// Integer packet codes; the A, B and C names share values, so those names are indistinguishable at
/// runtime.
/// </summary>
internal enum PacketKind : int
{
	PacketKind0 = 0,
	PacketKind1280 = 1280,
	PacketKind1281 = 1281,
	PacketKind1282 = 1282,
	PacketKind1283 = 1283,
	PacketKind1284 = 1284,
	PacketKind1285 = 1285,
	PacketKind1286A = 1286,
	PacketKind1286B = 1286,
	PacketKind1286C = 1286,
	PacketKind1287 = 1287,
	PacketKind32817A = 32817,
	PacketKind32817B = 32817,
	PacketKind32869 = 32869,
}
