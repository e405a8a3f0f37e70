/*
 * Validates a source, an open encryptor and an initialized cipher, then picks an inner adapter by
 * the cipher's runtime type. LayoutSegmentPair gives a PathAdapter and ValueKey an ImageAdapter,
 * each holding the three references. GetResult and Render forward to that inner adapter.
 */
using System;

internal sealed class ShapeAdapter : IShapeReader, IResultProvider
{
	/// <summary>
	/// Stores the source, the encryptor and a LayoutSegmentPair cipher handed over by ShapeAdapter.
	/// </summary>
	private sealed class PathAdapter : IShapeReader, IResultProvider
	{
		private readonly ByteSource3 source;

		private readonly ContentEncryptor encryptor;

		private readonly LayoutSegmentPair cipher;

		internal PathAdapter(ByteSource3 source, ContentEncryptor encryptor, LayoutSegmentPair cipher)
		{
			this.source = source;
			this.encryptor = encryptor;
			this.cipher = cipher;
		}
	}

	/// <summary>
	/// Same as PathAdapter but for a ValueKey cipher.
	/// </summary>
	private sealed class ImageAdapter : IShapeReader, IResultProvider
	{
		private readonly ByteSource3 source;

		private readonly ContentEncryptor encryptor;

		private readonly ValueKey cipher;

		internal ImageAdapter(ByteSource3 source, ContentEncryptor encryptor, ValueKey cipher)
		{
			this.source = source;
			this.encryptor = encryptor;
			this.cipher = cipher;
		}
	}

	protected readonly IShapeReader inner;

	/// <summary>
	/// Checks run in order: source null, encryptor null, encryptor closed, cipher null, cipher
	/// uninitialized, then cipher type. The first failure throws before any inner adapter is built.
	/// </summary>
	public ShapeAdapter(ByteSource3 source, ContentEncryptor encryptor, CipherBase4 cipher)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077822923));
		}
		if (encryptor == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077822942));
		}
		if (encryptor.IsClosed())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077920965), StringTable2.Lookup(-2077822881));
		}
		if (cipher == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077822892));
		}
		if (!cipher.IsInitialized())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077822911), StringTable2.Lookup(-2077822869));
		}
		// LayoutSegmentPair is tested first, so a cipher that is also a ValueKey gets a
		// PathAdapter. Any other type throws with its full type name.
		if (cipher is LayoutSegmentPair)
		{
			inner = new PathAdapter(source, encryptor, (LayoutSegmentPair)cipher);
		}
		else if (cipher is ValueKey)
		{
			inner = new ImageAdapter(source, encryptor, (ValueKey)cipher);
		}
		else
		{
			throw new ArgumentException(StringTable2.Lookup(-2077822880) + cipher.GetType().FullName);
		}
	}

	public ContentEncryptor GetResult()
	{
		return inner.GetResult();
	}

	public IByteReader Render(IRecordLookup lookup)
	{
		return inner.Render(lookup);
	}
}
