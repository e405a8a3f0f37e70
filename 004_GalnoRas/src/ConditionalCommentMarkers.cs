/// <summary>
/// Supplies the "&lt;![if " opening text and "]&gt;" closing text that bracket a conditional
/// comment marker.
/// </summary>
internal sealed class ConditionalCommentMarkers : LabeledElement
{
    internal override string GetPrefix()
    {
        return "<![if ";
    }

    internal override string GetSuffix()
    {
        return "]>";
    }
}
