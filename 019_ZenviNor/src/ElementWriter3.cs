/// <summary>
/// Writes one audit record through the given OffsetTableWriter. It sets the cipher from
/// ResolveAccessor and writes this item's record, then writes six named hex strings and two named
/// entries between open and close markers, and ends with a footer.
/// </summary>
internal sealed class ElementWriter3 : ContextualItem
{
	public override void __n7fe0e7567112dcee212e8ace(OffsetTableWriter writer)
	{
		writer.SetCipher(ResolveAccessor());
		writer.WriteRecord(this);
		writer.WriteOpenMarker();
		// Fetched once, so all eight written values come from the same AuditRecord.
		AuditRecord auditRecord = FeatureFlags2.bmpw();
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781646), auditRecord.GetKind());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781691), auditRecord.GetRegion());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781673), auditRecord.GetOwner());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781672), auditRecord.GetComment());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781208), auditRecord.GetLabel());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922781191), auditRecord.GetName());
		writer.WriteEntry(ResourceStrings2.GetString(-922781239), auditRecord.GetUpdatedAt());
		writer.WriteEntry(ResourceStrings2.GetString(-922781275), auditRecord.GetExpiresAt());
		writer.WriteCloseMarker();
		writer.WriteFooter();
	}
}
