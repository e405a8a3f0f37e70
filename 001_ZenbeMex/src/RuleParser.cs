/*
 * Resolves each string into a delimited element by passing it, with the stored byte ranges and
 * data segments, to FieldReference.Create.
 */
using System.Text;

internal sealed class RuleParser : StringProvider
{
	internal RuleParser(ByteRange[] d, DataSegment[] e, Encoding encoding) : base(encoding, "System.Drawing.Common")
	{
		this.ranges = d;
		this.segments = e;
	}

	protected override DelimitedElement Resolve(string d)
	{
		return FieldReference.Create(d, this.ranges, this.segments);
	}

	private readonly ByteRange[] ranges;

	private readonly DataSegment[] segments;
}
