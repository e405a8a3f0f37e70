/*
 * Abstract encoder base whose static Create maps the Type1, TrueType and CFF formats to concrete
 * codecs and throws NotSupportedException for any other format.
 */
using System;

internal abstract class Codec2
{
	protected Codec2()
	{
	}

	public static Codec2 Create(FontFormat format)
	{
		return format switch
		{
			FontFormat.Type1 => new Type1Codec(), 
			FontFormat.TrueType => new DefaultCodec(), 
			FontFormat.CFF => new CffCodec(), 
			_ => throw new NotSupportedException(), 
		};
	}

	public abstract EncodedOutput Encode(EncodingInput input);
}
