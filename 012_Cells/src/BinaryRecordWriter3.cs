using System;

/// <summary>
/// Builds a fixed-layout record: extended data, a 2-byte value, eight 8-byte slots, three 8-byte
/// values and one axis byte, which adds up to the 94 extra bytes.
/// </summary>
internal sealed class BinaryRecordWriter3 : RecordBase3
{
	internal BinaryRecordWriter3(ChartData a)
	{
		cagp = 1041;
		ExtendedData extendedData = new ExtendedData(a);
		int size = extendedData.GetSerializedSize() + 94;
		this.cago = new byte[size];
		int offset = extendedData.Serialize(this.cago, 0);
		Array.Copy(BitConverter.GetBytes(a.ybd), 0, this.cago, offset, 2);
		offset += 2;
		if (a.ycq() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycq().bvpp, 100, a.ybc.bldd().oph());
		}
		// The offset moves forward even when a slot is skipped, so later fields stay in fixed
		// positions and skipped slots stay zero.
		offset += 8;
		if (a.ycj() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycj().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.yct() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.yct().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycp() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycp().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycl() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycl().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycn() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycn().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ycf() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ycf().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		if (a.ych() != null)
		{
			RecordBase3.cagq(this.cago, offset, a.ych().bvpp, 100, a.ybc.bldd().oph());
		}
		offset += 8;
		// The value is written only in mode 2. Any other mode leaves zeros.
		if (a.ycx() == (ModeKind5)2)
		{
			Array.Copy(BitConverter.GetBytes(a.ybq), 0, this.cago, offset, 8);
		}
		offset += 8;
		if (a.ycz() == (ModeKind5)2)
		{
			Array.Copy(BitConverter.GetBytes(a.ybr), 0, this.cago, offset, 8);
		}
		offset += 8;
		Array.Copy(BitConverter.GetBytes(a.ycs()), 0, this.cago, offset, 8);
		offset += 8;
		switch (a.ybx())
		{
		case (Axis)0:
			this.cago[offset] = 0;
			// Writing axis 0 also stores it back on the chart data. This is a side effect of
			// building the record.
			a.ybs((Axis)0);
			break;
		case (Axis)1:
			this.cago[offset] = 1;
			break;
		case (Axis)2:
			this.cago[offset] = 2;
			break;
		}
	}
}
