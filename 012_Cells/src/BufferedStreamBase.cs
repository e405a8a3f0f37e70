/// <summary>
/// Base for writers that forward each Write call's bytes into a reader taken from the workbook,
/// then pass that reader a nested notifier. The notifier is built once in the constructor from the
/// workbook, an index read from the workbook and this instance.
/// </summary>
internal abstract class BufferedStreamBase : Visitor
{
	private sealed class FlushNotifier : StatusReaderBase
	{
		[TrackedAttribute]
		private readonly BufferedStreamBase owner;

		[TrackedAttribute]
		private readonly Workbook3 workbook;

		private readonly int index;

		internal FlushNotifier(Workbook3 workbook, int index, BufferedStreamBase owner, BinaryReader2 reader)
			: base(reader)
		{
			this.workbook = workbook;
			this.index = index;
			this.owner = owner;
		}
	}

	protected readonly BinaryReader2 Sink;

	private readonly FlushNotifier notifier;

	internal abstract bool CanAccept(int value);

	protected BufferedStreamBase(Workbook3 workbook)
	{
		Sink = workbook.bcwg().apot();
		notifier = new FlushNotifier(workbook, workbook.bcwr(), this, Sink);
	}

	public override bool Write(byte[] buffer, int offset, int count)
	{
		Sink.rqh(buffer, offset, count);
		Sink.btxj(notifier);
		// Write reports false whatever was forwarded.
		return false;
	}
}
