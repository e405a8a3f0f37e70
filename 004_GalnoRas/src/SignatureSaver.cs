using System.Collections.Generic;using System.IO;using GalnoRas.Signature;using GalnoRas.Signature.Options;

///<summary>

///Represents the base signing functionality class

///</summary>

internal sealed class SignatureSaver : SignatureSource

{

	///<summary>

	///Represents the save options

	///</summary>

	private SaveOptions saveOptionsValue;

	///<summary>

	///Represents the output file factory abstraction

	///</summary>

	private IStreamHolder writer;

	///<summary>

	///Represents document options container

	///</summary>

	private SignatureDocument signer;

	///<summary>

	///Initializes a new instance of the <see cref="SignatureSaver" /> class

	///</summary>

	///<param name="options">The document options container</param>

	///<param name="stream">The source data stream</param>

	///<param name="settings">Common signing settings</param>

	///<param name="saveOptions">Save options</param>

	public SignatureSaver(SignatureDocument options, Stream stream, SignatureSettings settings, SaveOptions saveOptions) : base(stream, settings)

	{

		SetSigner(options);

		SetOptions(saveOptions);

		SetWriter(new FileOutputHandler(settings, saveOptions));

	}

	///<summary>

	///Initializes a new instance of the <see cref="SignatureSaver" /> class

	///</summary>

	///<param name="options">The document options container</param>

	///<param name="path">The source file path</param>

	///<param name="settings">Common signing settings</param>

	///<param name="saveOptions">Save options</param>

	public SignatureSaver(SignatureDocument options, string path, SignatureSettings settings, SaveOptions saveOptions) : base(path, settings)

	{

		SetSigner(options);

		SetOptions(saveOptions);

		SetWriter(new FileOutputHandler(settings, saveOptions));

	}

	///<summary>

	///Gets the save options

	///</summary>

	///<returns>The save options</returns>

	public SaveOptions GetOptions()

	{

		return saveOptionsValue;

	}

	///<summary>

	///Sets the save options

	///</summary>

	///<param name="value">The save options</param>

	public void SetOptions(SaveOptions value)

	{

		saveOptionsValue = value;

	}

	///<summary>

	///Gets the output file factory

	///</summary>

	///<returns>The output file factory</returns>

	public IStreamHolder GetWriter()

	{

		return writer;

	}

	///<summary>

	///Sets the value of output file factory abstraction

	///</summary>

	///<param name="value">An instance of <see cref="IStreamHolder"/> class</param>

	public void SetWriter(IStreamHolder value)

	{

		writer = value;

	}

	///<summary>

	///Gets the document options container

	///</summary>

	///<returns>The document options container</returns>

	public SignatureDocument GetSigner()

	{

		return signer;

	}

	///<summary>

	///Sets the value of document options container

	///</summary>

	///<param name="value">An instance of <see cref="SignatureDocument"/> class</param>

	public void SetSigner(SignatureDocument value)

	{

		signer = value;

	}

	/// <summary>
	/// Opens an output file only when no stream is set yet and a path is present. Later calls
	/// return the same stream.
	/// </summary>
	public Stream PrepareStream(string value)

	{

		if (GetStream() == null && !string.IsNullOrEmpty(GetContent()))

		{

			string filePath = GetContent();

			string directoryName = Path.GetDirectoryName(GetContent());

			// The directory is ensured before the writer opens the file, so a path into a folder
			// that does not exist yet can still be written.
			FileHelper3.EnsureDirectory(directoryName);

			string extension = Path.GetExtension(GetContent());

			// For example, with AddMissingExtenstion set, a path of out/report and a value of pdf
			// gives out/report.pdf. A path that already has an extension is kept as given.
			if (GetOptions().AddMissingExtenstion)

			{

				if (string.IsNullOrEmpty(extension))

				{

					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(GetContent());

					filePath = Path.Combine(directoryName, fileNameWithoutExtension + "." + value);

				}

			}

			SetStream(GetWriter().OpenStream(filePath));

		}

		return GetStream();

	}

	/// <summary>
	/// Returns 0 when no stream is set.
	/// </summary>
	internal long StreamLength()

	{

		long result = 0L;

		if (GetStream() != null)

		{

			result = GetStream().Length;

		}

		return result;

	}

	///<summary>

	///Called during dispose

	///</summary>

	public override void ReleaseStream()

	{

		if (GetStream() != null)

		{

			// The size is measured and recorded before any close below, while the stream can still
			// be read.
			double sizeMb = FileHelper3.GetStreamSizeMb(GetStream());

			GetOptions().RecordUsage(sizeMb);

		}

		if (OwnsStream() && GetStream() != null && GetStream().CanSeek)

		{

			GetStream().Seek(0L, SeekOrigin.Begin);

		}

		if (!OwnsStream() && GetStream() != null)

		{

			GetStream().Close();

			GetStream().Dispose();

			SetStream((Stream)null);

		}

	}

}
