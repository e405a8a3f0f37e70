/// <summary>
/// Builds a message from three resource-string fragments placed around the line number and the
/// Targets value.
/// </summary>
internal sealed class DiagnosticInfo : TargetDescriptor {
    public override string ToString() {
        int line = GetLineNumberValue();
        return ResourceStrings2.GetString(-923329774) + line + ResourceStrings2.GetString(-923329295) + Targets + ResourceStrings2.GetString(-923333629);
    }
}
