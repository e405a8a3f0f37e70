/// <summary>
/// Reads the spline flag and knot parameter after the base scenario and returns 1 when the knot
/// value is 15 or flag bit 1 is clear, else 2. Writing emits flag 1 and knot 15 for version 1, and
/// zeros otherwise.
/// </summary>
internal sealed class SplineScenarioHandler : ExtendedRecordWriter5
{
	protected override int ReadScenario()
	{
		int num = base.ReadScenario();
		this.spline.Scenario = num;
		int num2 = this.ReadInt();
		this.spline.SplineFlag = (short)num2;
		int num3 = this.ReadInt();
		this.spline.SetKnotParameter((short)num3);
		if (num3 == 15 || (num2 & 1) != 1)
		{
			num = 1;
		}
		else
		{
			num = 2;
		}
		return num;
	}

	protected override void WriteFlagCode(int version)
	{
		base.WriteFlagCode(version);
		int num = 0;
		int num2 = 0;
		if (version == 1)
		{
			num2 = 15;
			num |= 1;
		}
		this.reader.WriteInteger(num);
		this.reader.WriteInteger(num2);
	}
}
