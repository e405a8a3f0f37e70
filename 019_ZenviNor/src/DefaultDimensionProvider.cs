/// <summary>
/// Registered entity that returns the fixed number 43.0 from its override and the label "D".
/// </summary>
internal sealed class DefaultDimensionProvider : RegisteredEntity
	{
		internal override double __n0eedc3885a238fdf3f77b451()
		{
			return 43.0;
		}

		internal override string GetLabel()
		{
			return "D";
		}
	}
