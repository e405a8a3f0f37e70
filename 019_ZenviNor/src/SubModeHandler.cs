/*
 * Record for marker byte 129 that keeps one target holder. WriteValue stores a holder only when
 * its payload is CharSubModeArray and ignores all others. WriteMarker writes the target through
 * RecordBase4.WriteObject before the marker byte. Accept prints a resource message when a target
 * is present and does nothing otherwise.
 */
using System;

internal sealed class SubModeHandler : RecordBase4
{
    private ElementHolder2 target;

    public override void Accept(IDocumentState state)
    {
        if (this.target != null)
        {
            Console.Out.WriteLine(ResourceStrings2.GetString(-922803840));
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(129);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(this.target, writer);
        writer.WriteByte(129);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.CharSubModeArray)
        {
            this.target = holder;
        }
    }

    public ElementHolder2 GetTarget()
    {
        return this.target;
    }

    public void SetTarget(ElementHolder2 holder)
    {
        this.target = holder;
    }
}
