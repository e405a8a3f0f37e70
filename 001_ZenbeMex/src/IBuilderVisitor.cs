/// <summary>
/// Single callback that receives a DocumentBuilder and returns nothing.
/// </summary>
internal interface IBuilderVisitor
{
	void Visit(ZenbeMex.DocumentBuilder builder);
}
