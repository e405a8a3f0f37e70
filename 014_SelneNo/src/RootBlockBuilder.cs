using System;

/// <summary>
/// Collects text records into a root resource block.
/// </summary>
internal sealed class RootBlockBuilder : ExceptionWrappingBase
{
	/// <summary>
	/// The root block holding the collected resources
	/// </summary>
	private ResourceHolder2 style;

	/// <summary>
	/// Initializes a new instance of the <see cref="RootBlockBuilder" /> class
	/// </summary>
	/// <param name="options">The codec options</param>
	/// <param name="parent">The parent node</param>
	public RootBlockBuilder(CodecOptions options, ExceptionWrappingBase parent) : base(options, parent)
	{
		// These byte patterns are ASCII-encoded, so only single-byte text from the table can
		// match.
		this.secondaryPatterns = new Byte[][]{System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522880197))};
		this.primaryPatterns = new Byte[][]
		{
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878858)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878561)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878557))
		};
		// TextRecordWriter is the only child node, and Handle only collects finished objects of
		// that type.
		this.SetChildren(new BytePatternNode[]
		{
			new TextRecordWriter(options, this)
		});
	}

	/// <summary>
	/// Gets the root block.
	/// </summary>
	/// <value>The root block.</value>
	public ResourceHolder2 GetRootBlock()
	{
		return this.style;
	}

	public void SetRootBlock(ResourceHolder2 value)
	{
		this.style = value;
	}

	/// <summary>
	/// Creates a new root block and resets the state.
	/// </summary>
	public override void ResetState()
	{
		// A new holder is created on every reset, so text from earlier runs is not kept.
		this.style = new ResourceHolder2();
		base.ResetState();
	}

	/// <summary>
	/// Advances the counter.
	/// </summary>
	/// <param name="state">The counter value.</param>
	protected override void AdvanceCounter(int state)
	{
		base.AdvanceCounter(state);
	}

	/// <summary>
	/// Adds the text of a finished text record to the root block.
	/// </summary>
	/// <param name="value">The finished object.</param>
	public override void Handle(Object value)
	{
		// Other finished objects go straight to the base without being recorded.
		TextRecordWriter cdbp;
		if ((cdbp = value as TextRecordWriter) != null)
		{
			ValueHolder3 style = new ValueHolder3();
			style.SetPayload(cdbp.GetText());
			// The source is the default value of CompressionMode4.
			style.SetSource(default(CompressionMode4));
			this.GetRootBlock().GetResource().Add(style);
		}
		base.Handle(value);
	}
}
