/*
 * Holds eleven unsigned values, a list of integer samples and a 16-bit code, each with a get/set
 * pair, and serializes them with Json.NET. Dispose releases the sample list. GetValue hands out a
 * shallow copy of the record.
 */
using System;

/// <summary>
/// With opt-in serialization, only members marked JsonProperty are written, which here means all of
/// the private fields.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ImageRecord2 : IValueSource, IDisposable
{
    [Newtonsoft.Json.JsonProperty] uint FirstValue;
    [Newtonsoft.Json.JsonProperty] uint SecondValue;
    [Newtonsoft.Json.JsonProperty] uint ThirdValue;

    [Newtonsoft.Json.JsonProperty] uint FourthValue;

    [Newtonsoft.Json.JsonProperty] uint FifthValue;

    [Newtonsoft.Json.JsonProperty] uint SixthValue;

    [Newtonsoft.Json.JsonProperty] uint SeventhValue;

    [Newtonsoft.Json.JsonProperty] uint EighthValue;

    [Newtonsoft.Json.JsonProperty] uint NinthValue;

    [Newtonsoft.Json.JsonProperty] uint TenthValue;

    [Newtonsoft.Json.JsonProperty] uint EleventhValue;

    /// <summary>
    /// The record disposes this list in Dispose. It may be null.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] BufferedList<int> Samples;

    [Newtonsoft.Json.JsonProperty] ushort Code;


    public uint GetFirstValue()
    {
        return FirstValue;
    }

    public void SetFirstValue(uint FirstValue)
    {
        this.FirstValue = FirstValue;
    }

    public uint GetSecondValue()
    {
        return SecondValue;
    }

    public void SetSecondValue(uint SecondValue)
    {
        this.SecondValue = SecondValue;
    }

    public uint GetThirdValue()
    {
        return ThirdValue;
    }

    public void SetThirdValue(uint ThirdValue)
    {
        this.ThirdValue = ThirdValue;
    }

    public uint GetFourthValue()
    {
        return FourthValue;
    }

    public void SetFourthValue(uint FourthValue)
    {
        this.FourthValue = FourthValue;
    }

    public uint GetFifthValue()
    {
        return FifthValue;
    }

    public void SetFifthValue(uint FifthValue)
    {
        this.FifthValue = FifthValue;
    }

    public uint GetSixthValue()
    {
        return SixthValue;
    }

    public void SetSixthValue(uint SixthValue)
    {
        this.SixthValue = SixthValue;
    }

    public uint GetSeventhValue()
    {
        return SeventhValue;
    }

    public void SetSeventhValue(uint SeventhValue)
    {
        this.SeventhValue = SeventhValue;
    }

    public uint GetEighthValue()
    {
        return EighthValue;
    }

    public void SetEighthValue(uint EighthValue)
    {
        this.EighthValue = EighthValue;
    }

    public uint GetNinthValue()
    {
        return NinthValue;
    }

    public void SetNinthValue(uint NinthValue)
    {
        this.NinthValue = NinthValue;
    }

    public uint GetTenthValue()
    {
        return TenthValue;
    }

    public void SetTenthValue(uint TenthValue)
    {
        this.TenthValue = TenthValue;
    }

    public uint GetEleventhValue()
    {
        return EleventhValue;
    }

    public void SetEleventhValue(uint EleventhValue)
    {
        this.EleventhValue = EleventhValue;
    }

    public BufferedList<int> GetSamples()
    {
        return Samples;
    }

    /// <summary>
    /// Replacing the list does not dispose the previous one, so whoever set it keeps responsibility
    /// for it.
    /// </summary>
    public void SetSamples(BufferedList<int> Samples)
    {
        this.Samples = Samples;
    }

    public ushort GetCode()
    {
        return Code;
    }

    public void SetCode(ushort Code)
    {
        this.Code = Code;
    }

    public void Dispose()
    {
        // Does nothing when Samples is null.
        GetSamples()?.Dispose();
    }

    public object GetValue()
    {
        // MemberwiseClone makes a shallow copy, so the clone and this record share the same
        // Samples list. Disposing either one disposes the shared list.
        return MemberwiseClone();
    }
}
