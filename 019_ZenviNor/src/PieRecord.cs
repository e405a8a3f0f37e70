/*
 * Models a pie-drawing metafile record holding a start angle, a sweep angle and a brush, with the
 * flag byte kept by the base. The setters normalize or check the angles, equality and hashing use
 * only the angles and the brush, and GetSize adds the brush's size to the angle bytes.
 */
using System;

internal sealed class PieRecord : ObjectBase2 {
    private float startAngle;
    private float sweepAngle;
    private DrawingLayerBase brush;

    /// <summary>
    /// The constructor sets the EmfPlusDrawPie tag, so each new instance starts as that record
    /// type.
    /// </summary>
    internal PieRecord() {
        this.SetTag(EmfPlusRecordType.EmfPlusDrawPie);
    }

    /// <summary>
    /// Reads bit 14 of the record flags through the base.
    /// </summary>
    internal bool GetFillFlag() {
        return this.HasFlag(14);
    }

    internal void SetFillFlag(bool value) {
        this.SetFlag(14, value);
    }

    internal byte GetFlags() {
        return this.GetFlagsByte();
    }

    internal void SetFlags(byte value) {
        this.SetFlagsByte(value);
    }

    public float GetStartAngle() {
        return this.startAngle;
    }

    public void SetStartAngle(float value) {
        // A negative angle is shifted by 360 once: -90 becomes 270, but -400 only becomes -40.
        // Non-negative values, even those above 360, are kept as given.
        this.startAngle = value < 0 ? 360 + value : value;
    }

    public float GetSweepAngle() {
        return this.sweepAngle;
    }

    public void SetSweepAngle(float value) {
        // The range -360 to 360 is inclusive; outside it the setter throws and the stored sweep
        // stays unchanged.
        if (value < -360 || value > 360) {
            throw (new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922810105)));
        }

        this.sweepAngle = value;
    }

    public DrawingLayerBase GetBrush() {
        return this.brush;
    }

    public void SetBrush(DrawingLayerBase value) {
        this.brush = value;
    }

    /// <summary>
    /// Flags and base state are not compared, so records that differ only there count as equal.
    /// </summary>
    protected bool IsContentEqual(PieRecord pieRecord) {
        if (!startAngle.Equals(pieRecord.startAngle)) {
            return false;
        }

        if (!sweepAngle.Equals(pieRecord.sweepAngle)) {
            return false;
        }

        return object.Equals(this.brush, pieRecord.brush);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (((object)this) == obj) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsContentEqual((PieRecord)obj);
    }

    public override int GetHashCode() {
        int num = (startAngle.GetHashCode() * 397);
        num = (num ^ sweepAngle.GetHashCode()) * 397;
        num = (num ^ ((this.brush != null) ? brush.GetHashCode() : 0));
        return num;
    }

    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-922810100), base.ToString(), this.startAngle, this.sweepAngle, this.brush);
    }

    internal override int GetSize() {
        // The brush must be set before this runs, because it is dereferenced here.
        return 4 + 4 + this.brush.__n7771472c3ea483f21e43887c();
    }
}
