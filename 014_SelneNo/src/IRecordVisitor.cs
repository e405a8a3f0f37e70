/// <summary>
/// Visitor contract with a single Visit method that takes a PostScriptContext.
/// </summary>
internal interface IRecordVisitor
{
	void Visit(PostScriptContext node);
}
