/*
 * Keeps a ResourceArchive and fills it with entries as content is produced. Two overrides call the
 * base method first and then record the result (a string, or the payload's label) through bfee on
 * the archive of the current entry. OnAfterLoad copies both base caches into the store: one
 * exported entry per encoder cache entry, and one FileEntry per compiled payload. OpenEntry or
 * SetCurrentEntry must run before either override, because both dereference currentEntry and it
 * starts out null.
 */
using System;
using System.Collections;

internal class ExportSession : ExportContext
{
	private readonly ResourceArchive store;

	/// <summary>
	/// Null until OpenEntry or SetCurrentEntry sets it; the two overrides dereference it without a
	/// check.
	/// </summary>
	private FileEntry currentEntry;

	private ScanState2 contentType;

	internal ExportSession(ResourceArchive archive)
		: base(ResourceStrings2.GetString(-922786100))
	{
		store = archive;
	}

	internal ResourceArchive GetStore()
	{
		return store;
	}

	internal FileEntry GetCurrentEntry()
	{
		return currentEntry;
	}

	internal ScanState2 GetContentType()
	{
		return contentType;
	}

	internal void SetContentType(ScanState2 value)
	{
		contentType = value;
	}

	internal override string __nd3b6fbbeff93b8e435f05469(TextLayout5 layout)
	{
		string result = base.__nd3b6fbbeff93b8e435f05469(layout);
		// The base result is recorded on the current entry's archive and then returned unchanged
		// to the caller.
		currentEntry.GetArchive().bfee(ResourceStrings2.GetString(-923396140), result, false);
		return result;
	}

	internal override NamedPayload LoadCompiled(byte[] data, Margins4 margins)
	{
		NamedPayload result = base.LoadCompiled(data, margins);
		currentEntry.GetArchive().bfee(ResourceStrings2.GetString(-923396140), result.GetLabel(), false);
		return result;
	}

	internal override void OnAfterLoad()
	{
		IEnumerator enumerator = GetEncoderCache().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				// Each encoder cache entry must have a string key and a GlyphMapper value; any
				// other types make the cast throw InvalidCastException partway through the loop.
				store.Items().fakg(EntryExporter.ExportEncoded((GlyphMapper)dictionaryEntry.Value, (string)dictionaryEntry.Key));
			}
		}
		finally
		{
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		// Second pass: each compiled payload becomes a FileEntry whose MIME type comes from the
		// format detected in its bytes.
		IEnumerator enumerator2 = GetCompiledCache().Values.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				FileEntry value = CreateEntry((NamedPayload)enumerator2.Current);
				store.Items().fakg(value);
			}
		}
		finally
		{
			if (enumerator2 is IDisposable disposable2)
			{
				disposable2.Dispose();
			}
		}
	}

	internal virtual void OpenEntry(string name)
	{
		// The entry is added to the store before it becomes current, so it stays in the store even
		// if nothing is ever written to it.
		FileEntry entry = new FileEntry(name, ResourceStrings2.GetString(-923398296));
		store.Items().fakg(entry);
		currentEntry = entry;
	}

	protected void SetCurrentEntry(FileEntry entry)
	{
		// A null entry is rejected here, unlike the field's initial null state.
		if (entry == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922776891));
		}
		currentEntry = entry;
	}

	private static FileEntry CreateEntry(NamedPayload payload)
	{
		ImageFormat format = ImageFormatDetector.DetectFormat(payload.GetPayload());
		// The entry's stream receives the whole payload, from offset 0 to its full length.
		FileEntry entry = new FileEntry(payload.GetLabel(), GetMimeType(format));
		entry.GetStream().Write(payload.GetPayload(), 0, payload.GetPayload().Length);
		return entry;
	}

	private static string GetMimeType(ImageFormat format)
	{
		switch (format)
		{
		case ImageFormat.Ld:
			return ResourceStrings2.GetString(-923396796);
		case ImageFormat.Xa:
			return ResourceStrings2.GetString(-923304377);
		case ImageFormat.wl:
			return ResourceStrings2.GetString(-923564014);
		default:
			// Any format other than the three listed throws, which stops OnAfterLoad at the first
			// payload it cannot classify.
			throw new InvalidOperationException(ResourceStrings2.GetString(-923703932));
		}
	}
}
