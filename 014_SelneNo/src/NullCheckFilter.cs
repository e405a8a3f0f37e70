/// <summary>
/// Matches only records whose value is null; ansiText is ignored.
/// </summary>
internal sealed class NullCheckFilter:LabeledValue{public override bool IsMatch(IDocumentStore record,string ansiText){return record.GetValue()==null;
}}
