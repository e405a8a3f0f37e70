/// <summary>
/// Carries a level; Apply returns its input unchanged unless overridden.
/// </summary>
class Transformer
{
	internal readonly int Level;

	internal Transformer(int level)
	{
		Level = level;
	}

	internal virtual Expression2 Apply(Expression2 expression)
	{
		Expression2 result = expression;
		
		return result;
	}
}
