/*
 * Serializes chart data into the body of a record with type code 1041. The body starts with the
 * extended data's own serialized bytes. A fixed block follows: a 2-byte value, eight 8-byte slots,
 * three more 8-byte values and one axis byte. Each optional slot is written only when its source
 * is present, but the offset always advances, so absent values stay zero and later fields keep
 * their positions.
 */
using System;

internal sealed class BinaryRecordWriter3 : RecordBase3
{
	internal BinaryRecordWriter3(ChartData a)
	{
		typeCode = 1041;
		ExtendedData extendedData = new ExtendedData(a);
		// The fixed part is 94 bytes, but the writes end after 91 of them (2 + 11 × 8 + 1), so the
		// last three bytes stay zero.
		int size = extendedData.GetSerializedSize() + 94;
		this.bodyBytes = new byte[size];
		int offset = extendedData.Serialize(this.bodyBytes, 0);
		Array.Copy(BitConverter.GetBytes(a.ybd), 0, this.bodyBytes, offset, 2);
		offset += 2;
		if (a.ycq() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycq().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycj() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycj().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.yct() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.yct().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycp() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycp().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycl() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycl().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycn() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycn().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycf() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ycf().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ych() != null)
		{
			RecordBase3.cagq(this.bodyBytes, offset, a.ych().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycx() == (ModeKind5)2)
		{
			Array.Copy(BitConverter.GetBytes(a.ybq), 0, this.bodyBytes, offset, 8);
		}
		offset += 8;
		if (a.ycz() == (ModeKind5)2)
		{
			Array.Copy(BitConverter.GetBytes(a.ybr), 0, this.bodyBytes, offset, 8);
		}
		offset += 8;
		Array.Copy(BitConverter.GetBytes(a.ycs()), 0, this.bodyBytes, offset, 8);
		offset += 8;
		switch (a.ybx())
		{
		case (Axis)0:
			this.bodyBytes[offset] = 0;
			a.ybs((Axis)0);
			break;
		case (Axis)1:
			this.bodyBytes[offset] = 1;
			break;
		case (Axis)2:
			this.bodyBytes[offset] = 2;
			break;
		}
	}
}
