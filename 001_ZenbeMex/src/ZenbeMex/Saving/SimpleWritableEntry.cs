/*
 * Writes the inherited d() value through writer.f and adds nothing else.
 */
namespace ZenbeMex.Saving
{
	internal sealed class SimpleWritableEntry : NWa
	{
		public SimpleWritableEntry()
		{
		}

		internal void WriteTo(zXa writer)
		{
			writer.f(this.d());
		}
	}
}
