using System.IO;

/// <summary>
/// A pair of points read from a binary stream.
/// </summary>
internal struct BinaryRecord9
{
	/// <summary>
	/// Read in order: Header first, then Footer, each from a PointS16.
	/// </summary>
	public PointS16 Header;

	public PointS16 Footer;

	/// <summary>
	/// Returns a copy of the struct after filling this instance, so callers can chain a call on a
	/// new instance.
	/// </summary>
	public BinaryRecord9 Read(BinaryReader instream)
	{
		this.Header = new PointS16().Read(instream);
		this.Footer = new PointS16().Read(instream);
		return this;
	}
}
