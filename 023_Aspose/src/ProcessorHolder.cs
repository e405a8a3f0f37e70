/// <summary>
/// Creates a DefaultProcessor per instance and exposes it to subclasses as Processor.
/// </summary>
internal class ProcessorHolder
{
	protected readonly IXmlInstructionReader Processor;

	public ProcessorHolder()
	{
		this.Processor = new DefaultProcessor();
	}
}
