internal sealed partial class TiffDecoderState : CompositeState
{
	#region Constructors

	/// <summary>
	/// Default constructor;
	/// </summary>
	public TiffDecoderState()
	{
		// xqu is called twice, once with a new BufferChunk and once with a null ThumbnailData, so
		// the two calls reach different overloads.
		xqu(new BufferChunk());
		// The casts pick the overloads, since a bare null could match more than one parameter
		// type. xqv also gets a null thumbnail, and xqw gets false.
		xqu((ThumbnailData)null);
		xqv((ThumbnailData)null);
		xqw(false);
	}
	#endregion

	#region --- Fields ---
	private uint headerValue1;
	private uint headerValue2;
	private uint headerValue3;
	private uint headerValue4;
	private uint[] headerValues;
	private BufferChunk buffer;
	private ChannelEntry[] channels;
	private uint value1;
	private uint value2;
	private bool flag1;
	private uint value3;
	private uint value4;
	private uint value5;
	private bool flag2;
	private uint value6;
	private uint value7;
	private uint value8;
	private uint value9;
	private uint value10;
	private uint value11;
	private uint value12;
	private bool flag3;
	private ThumbnailData thumbnail1;
	private ThumbnailData thumbnail2;
	#endregion
}
