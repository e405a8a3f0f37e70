/// <summary>
/// Runs the base preparation only for RecordWithTarget records; others are ignored.
/// </summary>
internal abstract class ConditionalVisitor : HostedElement {
    public override void Prepare(EmfCommentRecord record, DeviceContext context) {
        if (record is RecordWithTarget) {
            base.Prepare(record, context);
        }
    }
}
