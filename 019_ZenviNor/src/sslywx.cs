/*
 * Holds several small pieces of a format-handling layer. StatusFlags3 packs bit fields into one
 * 32-bit word and fills itself from a binary stream. CommandRouter maps incoming label strings to
 * handler methods: most call csyr on the textures object, and three may first read a number
 * through csyv into a shared Dimensions5 instance. Two converters map enum values to and from
 * resource strings, RecordSummary stores and formats record fields line by line, and
 * HandlerFactory6 binds the Psd format to its options type and loader.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Packs bit fields into firstWord: bits 0-5, single flags at 6-9, 18 and 19, and ranges 10-11,
/// 12-14, 15-17 and 20-31. SecondWord is a plain value. Each setter clears its own range with a
/// mask, then ORs in the shifted value cut to that width, so neighbouring fields are never touched.
/// For example, SetBits10To11(5) shifts 5 to 5120, masks with 3072 to 1024, and stores 1.
/// </summary>
internal struct StatusFlags3
{
    private uint firstWord;
    public uint SecondWord;

    public uint GetLowBits()
    {
        return this.firstWord & 63U;
    }

    public void SetLowBits(uint value)
    {
        // The 64-bit mask is all ones except bits 0-5. The cast back to uint keeps the low 32
        // bits, so the effect is clearing the six low bits before OR-ing in value & 63.
        this.firstWord = (uint)((this.firstWord & 18446744073709551552UL) | (value & 63U));
    }

    public uint GetFlag6()
    {
        return (this.firstWord & 64U) >> 6;
    }

    public void SetFlag6(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709551551UL) | (value << 6 & 64U));
    }

    public uint GetFlag7()
    {
        return (this.firstWord & 128U) >> 7;
    }

    public void SetFlag7(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709551487UL) | (value << 7 & 128U));
    }

    public uint GetFlag8()
    {
        return (this.firstWord & 256U) >> 8;
    }

    public void SetFlag8(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709551359UL) | (value << 8 & 256U));
    }

    public uint GetFlag9()
    {
        return (this.firstWord & 512U) >> 9;
    }

    public void SetFlag9(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709551103UL) | (value << 9 & 512U));
    }

    public uint GetBits10To11()
    {
        return (this.firstWord & 3072U) >> 10;
    }

    public void SetBits10To11(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709548543UL) | (value << 10 & 3072U));
    }

    public uint GetBits12To14()
    {
        return (this.firstWord & 28672U) >> 12;
    }

    public void SetBits12To14(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709522943UL) | (value << 12 & 28672U));
    }

    public uint GetBits15To17()
    {
        return (this.firstWord & 229376U) >> 15;
    }

    public void SetBits15To17(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709322239UL) | (value << 15 & 229376U));
    }

    public uint GetFlag18()
    {
        return (this.firstWord & 262144U) >> 18;
    }

    public void SetFlag18(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709289471UL) | (value << 18 & 262144U));
    }

    public uint GetFlag19()
    {
        return (this.firstWord & 524288U) >> 19;
    }

    public void SetFlag19(uint value)
    {
        this.firstWord = (uint)((this.firstWord & 18446744073709027327UL) | (value << 19 & 524288U));
    }

    public uint GetHighBits()
    {
        // Gives the top 12 bits, so the result is in 0..4095.
        return (uint)((this.firstWord & 18446744073708503040UL) >> 20);
    }

    public void SetHighBits(uint value)
    {
        // value << 20 is a uint shift, so only the low 12 bits of value survive. 1048575 keeps
        // bits 0-19 of the existing word.
        this.firstWord = (uint)((this.firstWord & 1048575U) | (value << 20 & 18446744073708503040UL));
    }

    /// <summary>
    /// Reads 8 bytes as two little-endian uints, firstWord first. Because this is a struct, the
    /// return value is a copy of the filled instance, not a reference to the caller's variable.
    /// </summary>
    public StatusFlags3 Read(BinaryReader reader)
    {
        this.firstWord = reader.ReadUInt32();
        this.SecondWord = reader.ReadUInt32();
        return this;
    }
}
internal sealed class CommandRouter : SlotForwarder
{
    private CountGate gate;

    public CommandRouter(ISceneContext context, Dimensions5 dimensions) : base(context)
    {
        this.dimensions = dimensions;
        // The gate is built once from the textures object available at construction. Later
        // HasPendingItems checks ask this same gate.
        this.gate = new CountGate(this.GetTextures());
    }

    private Dimensions5 dimensions;

    /// <summary>
    /// Compares value against each resource string in turn using ordinal, case-sensitive string
    /// equality. The first match runs its handler and no other. A value that matches none of them,
    /// including null, does nothing.
    /// </summary>
    public override void SetLabel(string value)
    {
        if (value == ResourceStrings2.GetString(-923721601))
        {
            this.OnStartRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721650))
        {
            this.OnStopRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721635))
        {
            this.OnPauseRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721685))
        {
            this.OnResumeRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721724))
        {
            this.OnResetRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721720))
        {
            this.OnSaveRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721700))
        {
            this.OnSampleTimeRequested();
        }
        else if (value == ResourceStrings2.GetString(-923531759))
        {
            this.OnWeightRequested();
        }
        else if (value == ResourceStrings2.GetString(-923531283))
        {
            this.OnRateRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721248))
        {
            this.OnCancelRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721232))
        {
            this.OnFlushRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721280))
        {
            this.OnRefreshRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721263))
        {
            this.OnCloseRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721311))
        {
            this.OnOpenRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721295))
        {
            this.OnLoadRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721343))
        {
            this.OnUnloadRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721315))
        {
            this.OnCheckRequested();
        }
        else if (value == ResourceStrings2.GetString(-923721353))
        {
            this.OnApplyRequested();
        }
    }

    public void OnStartRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnStopRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnPauseRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnResumeRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnResetRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnSaveRequested()
    {
        this.GetTextures().csyr();
    }

    /// <summary>
    /// Only when the gate reports pending items does it read a number from csyv and store it,
    /// truncated toward zero by the long cast (e.g. 12.9 becomes 12), into dowq. csyr is called in
    /// both cases.
    /// </summary>
    public void OnSampleTimeRequested()
    {
        if (this.gate.HasPendingItems())
        {
            double num = this.GetTextures().csyv();
            this.dimensions.dowq = (long)num;
        }
        this.GetTextures().csyr();
    }

    /// <summary>
    /// Stores csyv's result in dowo only when the gate has pending items. Unlike the sample-time
    /// path, it does not call csyr afterward.
    /// </summary>
    public void OnWeightRequested()
    {
        if (this.gate.HasPendingItems())
        {
            double num = this.GetTextures().csyv();
            this.dimensions.dowo = num;
        }
    }

    /// <summary>
    /// Same pattern as the weight path, but the value goes into dowp. csyr is not called.
    /// </summary>
    public void OnRateRequested()
    {
        if (this.gate.HasPendingItems())
        {
            double num = this.GetTextures().csyv();
            this.dimensions.dowp = num;
        }
    }

    public void OnCancelRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnFlushRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnRefreshRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnCloseRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnOpenRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnLoadRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnUnloadRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnCheckRequested()
    {
        this.GetTextures().csyr();
    }

    public void OnApplyRequested()
    {
        this.GetTextures().csyr();
    }
}
internal sealed class JobKindConverter : EnumConverterBase<JobKind>
{
    /// <summary>
    /// Each kind maps to a fixed resource string. TryParse compares against the same three IDs, so
    /// encoded text parses back to the same kind. Any other enum value throws ArgumentException.
    /// </summary>
    public override string Encode(JobKind kind)
    {
        switch (kind)
        {
            case JobKind.Standard:
                return ResourceStrings2.GetString(-923326288);
            case JobKind.Extended:
                return ResourceStrings2.GetString(-923517881);
            case JobKind.Custom:
                return ResourceStrings2.GetString(-923524676);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string value, out JobKind result)
    {
        // value is lowercased before the comparisons. Text therefore matches only if the stored
        // string equals its lowercased form. A null value throws NullReferenceException here.
        string text = value.ToLower();
        if (!(text == ResourceStrings2.GetString(-923524676)))
        {
            if (!(text == ResourceStrings2.GetString(-923326288)))
            {
                if (!(text == ResourceStrings2.GetString(-923517881)))
                {
                    // Unrecognized text throws ArgumentException instead of returning false.
                    // Callers never see a false return from this method.
                    throw new ArgumentException(ResourceStrings2.GetString(-923334613));
                }
                result = JobKind.Extended;
                return true;
            }
            else
            {
                result = JobKind.Standard;
                return true;
            }
        }
        else
        {
            result = JobKind.Custom;
            return true;
        }
    }
}
internal sealed class StateKindConverter : EnumConverterBase<StateKind2>
{
    public override string Encode(StateKind2 kind)
    {
        // Inactive and Active each get a resource string, and Active uses the same ID as
        // JobKind.Standard. Any other value throws.
        if (kind != StateKind2.Inactive)
        {
            if (kind == StateKind2.Active)
            {
                return ResourceStrings2.GetString(-923326288);
            }
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
        return ResourceStrings2.GetString(-923520176);
    }

    public override bool TryParse(string value, out StateKind2 result)
    {
        string key = value.ToLower();
        if (!(key == ResourceStrings2.GetString(-923520176)))
        {
            if (!(key == ResourceStrings2.GetString(-923326288)))
            {
                // This failure uses a different message ID from the one Encode throws with.
                throw new ArgumentException(ResourceStrings2.GetString(-923431729));
            }
            result = StateKind2.Active;
            return true;
        }
        else
        {
            result = StateKind2.Inactive;
            return true;
        }
    }
}
internal sealed class RecordSummary : NodeBase4
{
    private string title;

    /// <summary>
    /// Passes two fixed resource strings to the base. It also sets details to a fresh
    /// DocumentProperties2, so ToString can call GetDetails().ToString() before SetDetails is ever
    /// used.
    /// </summary>
    public RecordSummary() : base(ResourceStrings2.GetString(-923405370), ResourceStrings2.GetString(-923405366))
    {
        this.SetDetails(new DocumentProperties2());
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }
    private DocumentProperties2 details;

    public DocumentProperties2 GetDetails()
    {
        return this.details;
    }

    public void SetDetails(DocumentProperties2 value)
    {
        this.details = value;
    }
    private string code;

    public string GetCode()
    {
        return this.code;
    }

    public void SetCode(string value)
    {
        this.code = value;
    }
    private DateTime stamp;

    public DateTime GetStamp()
    {
        return this.stamp;
    }

    public void SetStamp(DateTime value)
    {
        this.stamp = value;
    }
    private string note;

    public string GetNote()
    {
        return this.note;
    }

    public void SetNote(string value)
    {
        this.note = value;
    }

    /// <summary>
    /// Emits five lines, each built with the same format string from a label, the field value and a
    /// '\n'. The order is title, details, code, stamp and note. The stamp is rendered through
    /// FlexibleDateTime.GetDescriptor rather than DateTime formatting. A details value set to null
    /// makes this throw.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        FlexibleDateTime stampValue = new FlexibleDateTime(this.GetStamp());
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405383), this.GetTitle(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405420), this.GetDetails().ToString(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405470), this.GetCode(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405443), stampValue.GetDescriptor(), '\n');
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405482), this.GetNote(), '\n');
        return stringBuilder.ToString();
    }
}
internal sealed class HandlerFactory6 : ICadMatchable, IDataProvider
{
    public ImageFormat5 Format
    {
        get
        {
            return ImageFormat5.Psd;
        }
    }

    /// <summary>
    /// Matching is by runtime type only, so subclasses of PsdImageOptions are accepted too.
    /// </summary>
    public bool Accepts(ImageBase options)
    {
        return options is PsdImageOptions;
    }

    /// <summary>
    /// Returns a new PsdImageLoader3 on each call. Nothing is cached between calls.
    /// </summary>
    public IEntityFactory2 GetOwner()
    {
        return new PsdImageLoader3();
    }
}
