/*
 * Wraps an input stream in an NAudio reader picked by the source kind and pairs that kind with the
 * decoded wave format. Reads go straight to the reader, and disposing the wrapper disposes it.
 */
using System;
using System.IO;
using NAudio.Wave;
using NLayer.NAudioSupport;

sealed class AudioStreamReader : IByteReader2
	, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Stream audioStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly AudioSourceHolder format;

	public AudioStreamReader(
		Stream stream,
		AudioSourceHolder source)
	{
		// Only Mp3 sources get the MP3 reader with the NLayer frame decompressor; every other kind
		// is opened as a WAV file.
		if (source.Source == DocumentFormat.Mp3)
		{
			this.audioStream = new NAudio.Wave.Mp3FileReaderBase(stream, waveFormat => new Mp3FrameDecompressor(waveFormat));
			this.format = new AudioSourceHolder(source.Source, (this.audioStream as Mp3FileReaderBase).WaveFormat);
		}
		else
		{
			this.audioStream = new NAudio.Wave.WaveFileReader(stream);
			this.format = new AudioSourceHolder(source.Source, (this.audioStream as WaveFileReader).WaveFormat);
		}
	}

	public Stream GetStream()
	{
		var r = this;

		return r.audioStream;
	}

	public AudioSourceHolder GetWaveFormat()
	{
		var r = this;

		return r.format;
	}

	public int ReadBytes(
		byte[] buffer,
		int offset,
		int count)
	{
		var r = this;

		return r.audioStream.Read(buffer, offset, count);
	}

	/// <summary>
	/// The wrapped reader is disposed whatever disposing holds.
	/// </summary>
	protected void Dispose(
		bool disposing)
	{
		var r = this;

		r.audioStream.Dispose();
	}

	public void Dispose()
	{
		this.Dispose(true);

		GC.SuppressFinalize(this);
	}
}
