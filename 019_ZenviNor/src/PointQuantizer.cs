/*
 * Quantizes point coordinates around the base codec's point step, and turns values into digit
 * characters that are sent to a target sink and queued.
 */
using System;

internal sealed class PointQuantizer : DoubleCharCodec
{
    public override void ProcessPoint(Vector3D2 userPoint, 
        ref Vector3D2 vertex)
    {
        // Each coordinate is divided by 1000, rounded, divided by 100000 and passed to the base,
        // then multiplied by 100000000 and rounded. So x=123456789 becomes 1.23457 and, if the
        // base leaves it unchanged, 123457000.
        double power = Math.Pow(10, 3);
        double power5 = Math.Pow(10, 5);
        vertex = new Vector3D2(Math.Round(vertex.GetX() / power, 0) / power5,
            Math.Round(vertex.GetY() / power, 0) / power5, 
            Math.Round(vertex.GetZ() / power, 0) / power5);
        base.ProcessPoint(userPoint, ref vertex);
        vertex = new Vector3D2(Math.Round(vertex.GetX() * power * power5, 0),
            Math.Round(vertex.GetY() * power * power5, 0), Math.Round(vertex.GetZ() * power * power5, 0));
    }

	protected override void HandlePoint(Vector3D2 point, ref Vector3D2 temp)
	{
		if (!this.GetIsDirty())
			return;
		if (this.HasNoPendingChars())
			return;

        this.WriteValue(point.GetZ());
		return;
	}

	protected override void WriteValue(double value)
	{
		if (this.GetTarget().IsAtEnd())
			return;

        bool iswmfsrc = (this.GetTarget() as CharacterProcessor) != null;
		char code = DecimalDigitHelper.ExtractDigit(value);

		try
		{
			this.GetTarget().Accept(code);
		}
		catch (Exception)
		{
			// Any failure from the target swaps in a sink that ignores further output, and the
			// code is still queued.
			var e = new NoOpCharSink(this);
			this.SetTarget(e);
		}
		// iswmfsrc was taken from the original target, so '2' is queued even after a swap.
		if (iswmfsrc)
			code = '2';
		this.PendingChars().Enqueue(code);
        return;
	}
}
