/*
 * Holds per-channel float samples together with their raw bytes and a format value, and checks
 * their shape on construction. Float input is stored as given. Ushort and byte input is scaled by
 * 65535 or 255 and tagged with format 2 or 1. Each constructor takes the sample count from
 * samples[0] and then runs Validate, which also checks every sample array against that count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

internal sealed partial class SampleTable : IEquatable<SampleTable>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly float[][] _samples;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly SampleFormat _format;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int _dataLength;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int _sampleCount;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte[] _rawData;

  public SampleTable(float[][] samples, byte[] rawData, SampleFormat format)
  {
    Guard.dhlr<float[][]>(samples, StringTable.cgza(1247035972));
    Guard.dhlr<byte[]>(rawData, StringTable.cgza(1246194455));
    this._samples = samples;
    this._format = format;
    this._dataLength = rawData.Length;
    // samples[0] is read before Validate, so an empty outer array fails here with
    // IndexOutOfRangeException rather than in a Guard check.
    this._sampleCount = samples[0].Length;
    this._rawData = rawData;
    this.Validate();
  }

  public SampleTable(ushort[][] samples, byte[] rawData)
  {
    Guard.dhlr<ushort[][]>(samples, StringTable.cgza(1247035972));
    Guard.dhlr<byte[]>(rawData, StringTable.cgza(1246194455));
    this._samples = new float[samples.Length][];
    for (int index = 0; index < samples.Length; ++index)
    {
      this.GetSamples()[index] = new float[samples[index].Length];
      for (int j = 0; j < samples[index].Length; ++j)
        this.GetSamples()[index][j] = (float) samples[index][j] / (float) ushort.MaxValue;
    }
    this._format = (SampleFormat) 2;
    this._dataLength = rawData.Length;
    this._sampleCount = samples[0].Length;
    this._rawData = rawData;
    this.Validate();
  }

  public SampleTable(byte[][] samples, byte[] rawData)
  {
    Guard.dhlr<byte[][]>(samples, StringTable.cgza(1247035972));
    Guard.dhlr<byte[]>(rawData, StringTable.cgza(1246194455));
    this._samples = new float[samples.Length][];
    for (int index = 0; index < samples.Length; ++index)
    {
      this.GetSamples()[index] = new float[samples[index].Length];
      for (int j = 0; j < samples[index].Length; ++j)
        this.GetSamples()[index][j] = (float) samples[index][j] / (float) byte.MaxValue;
    }
    this._format = (SampleFormat) 1;
    this._dataLength = rawData.Length;
    this._sampleCount = samples[0].Length;
    this._rawData = rawData;
    this.Validate();
  }

  public float[][] GetSamples() => this._samples;

  public SampleFormat GetFormat() => this._format;

  public int GetDataLength() => this._dataLength;

  public int GetSampleCount() => this._sampleCount;

  public byte[] GetRawData() => this._rawData;

  /// <summary>
  /// Any non-SampleTable, including null, gives false; otherwise the typed overload decides.
  /// </summary>
  public override bool Equals(object obj) => obj is SampleTable other && this.Equals(other);

  public override int GetHashCode()
  {
    // Combines all five fields through HashHelper2.ztl.
    return HashHelper2.ztl<float[][], SampleFormat, int, int, byte[]>(this.GetSamples(), this.GetFormat(), this.GetDataLength(), this.GetSampleCount(), this.GetRawData());
  }

  private void Validate()
  {
    // Data length and sample count are each checked against the bounds 1 and 15.
    Guard.dhlx<int>(this.GetDataLength(), 1, 15, StringTable.cgza(1246194426));
    Guard.dhlx<int>(this.GetSampleCount(), 1, 15, StringTable.cgza(1246194402));
    Guard.dhls(Enumerable.Any<float[]>((IEnumerable<float[]>) this.GetSamples(), new Func<float[], bool>(this.HasInvalidLength)), StringTable.cgza(1246194377), StringTable.cgza(1246194372));
    // Sums each raw byte raised to the power of the data length, truncating each term to int, and
    // divides by the data length. The outer array length is checked against that result: raw data
    // {2, 2} gives 4 + 4 = 8, and 8 / 2 = 4 sample arrays.
    int num1 = 0;
    for (int index = 0; index < this.GetDataLength(); ++index)
      num1 += (int) Math.Pow((double) this.GetRawData()[index], (double) this.GetDataLength());
    int num2 = num1 / this.GetDataLength();
    Guard.dhlr(this.GetSamples().Length == num2, StringTable.cgza(1246194377), StringTable.cgza(1246194323));
  }

  /// <summary>
  /// Used with Any to flag a sample array whose length differs from samples[0].
  /// </summary>
  private bool HasInvalidLength(float[] sample) => sample.Length != this.GetSampleCount();
}
