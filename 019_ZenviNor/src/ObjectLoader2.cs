/*
 * Loads a font document from the first file in a FontProgram. It wraps the stream in a TextFont3,
 * then lets DocumentLoader4 read that file's owner stream and return the filled font. Running out
 * of data is ignored only in tolerant registry mode, which returns the current font. FormatError
 * passes through unchanged, and any other failure becomes CadLoadException2.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using System;
using System.IO;

internal sealed class ObjectLoader2 : ConverterFactory
{
	private TextFont3 font;

	private CaseInsensitiveKey entry;

	public override CadDocument CreateConverter(FontProgram stream)
	{
		try
		{
			// An empty file list throws here, and the general catch wraps that in
			// CadLoadException2.
			this.entry = stream.GetFiles()[0];
			this.font = new TextFont3(stream);
			this.LoadFont();
		}
		catch (EndOfStreamException ex)
		{
			if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Tolerant)
			{
				throw new CadLoadException2(ResourceStrings2.GetString(-923718233), ex);
			}
		}
		catch (FormatError)
		{
			throw;
		}
		catch (Exception inner)
		{
			throw new CadLoadException2(ResourceStrings2.GetString(-923718233), inner);
		}
		return this.font;
	}
	private void LoadFont()
	{
		using (EntryStreamReader reader = new EntryStreamReader(this.entry.Owner(), this.entry.Owner().GetLength()))
		{
			DocumentLoader4 loader = new DocumentLoader4(reader, this.font);
			// The loader's result replaces the field, so the returned font is whatever Load
			// produced, not necessarily the instance passed in.
			this.font = loader.Load();
		}
	}
}
