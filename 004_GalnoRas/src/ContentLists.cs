/*
 * Holds four lists of different element types behind getters and SetEntries setters. Nothing is
 * copied or checked, and each list stays null until it is set.
 */
using System.Collections.Generic;

internal sealed class ContentLists
{
	// Fields
	private List<ChangeElement> entries;
	private List<ComparisonOptionsBase> records;
	private List<IMetadataList> nodes;
	private List<IRecordSet> tokens;
	
	
	// Properties
	internal List<ChangeElement> GetEntries()
	{
		return this.entries;
	}
	
	internal void SetEntries(List<ChangeElement> value)
	{
		this.entries = value;
	}
	
	internal List<ComparisonOptionsBase> GetRecords()
	{
		return this.records;
	}
	
	/// <summary>
	/// All four setters share the name SetEntries, so the static type of the list passed in decides
	/// which field is replaced.
	/// </summary>
	internal void SetEntries(List<ComparisonOptionsBase> value)
	{
		this.records = value;
	}
	
	internal List<IMetadataList> GetNodes()
	{
		return this.nodes;
	}
	
	internal void SetEntries(List<IMetadataList> value)
	{
		this.nodes = value;
	}
	
	internal List<IRecordSet> GetTokens()
	{
		return this.tokens;
	}
	
	internal void SetEntries(List<IRecordSet> value)
	{
		this.tokens = value;
	}
}
