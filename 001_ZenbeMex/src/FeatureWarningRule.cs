/// <summary>
/// Each AddFeature call sets one fixed ClassAttribute, built from a string table entry and
/// ColorKind2.eznz, into fields.
/// </summary>
internal sealed class FeatureWarningRule : AttributeWriter
{
	public FeatureWarningRule()
	{
	}

	protected override void AddFeature(DocumentContext5 context, FieldCollection fields)
	{
		fields.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.eznz));
	}
}
