using System.Collections.ObjectModel;

internal sealed class KernelCollection : Collection<KernelEntry>
{
	public KernelCollection()
	{
	}
}
