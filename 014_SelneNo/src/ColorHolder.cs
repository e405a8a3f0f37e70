/// <summary>
/// Wraps one ArgbColor that is fixed in the constructor and read back through GetColor.
/// </summary>
[TagAttribute]internal sealed class ColorHolder
	{
		private ArgbColor color;
		public ColorHolder(ArgbColor value)
		{
			SetColor(value);
		}
		public ArgbColor GetColor()
		{
			return color;
		}
		private void SetColor(ArgbColor value)
		{
			color = value;
		}
	}
