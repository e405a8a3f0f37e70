/*
 * Wraps a single-character source span as a CSS delimiter token; the constructor rejects null or
 * any other length, which is what lets GetOriginChar read index 0 without a check.
 */
using System;

internal sealed class DelimiterOrigin : ITokenProvider, IContentProvider3
{
	private readonly SubString origin;

	internal DelimiterOrigin(SubString origin)
	{
		if (origin == null)
		{
			throw new ArgumentNullException("origin");
		}
		if (origin.Length() != 1)
		{
			throw new ArgumentException("Origin length should be exactly 1", "origin");
		}
		this.origin = origin;
	}

	internal char GetOriginChar()
	{
		return origin[0];
	}

	public SubString Source()
	{
		return this.origin;
	}

	public CssTokenKind ValueKind()
	{
		return CssTokenKind.DelimToken;
	}

	public override string ToString()
	{
		return GetOriginChar().ToString();
	}
}
