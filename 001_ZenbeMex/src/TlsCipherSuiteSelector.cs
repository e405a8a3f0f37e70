/// <summary>
/// Provides the cipher suites offered as the result of ArrayHelper.awyf on bjfu() and the fixed
/// SupportedCipherSuites table. CreateSelectedKeyExchange switches on the code from
/// SecurityManager.askj().aimx() to one of four virtual factories. Each factory throws
/// CodecException2(80) unless a subclass overrides it, and unlisted codes throw the same exception.
/// </summary>
internal abstract class TlsCipherSuiteSelector : FormatProviderBase
{
    private static readonly int[] SupportedCipherSuites = new int[]
    {
        4866, 4865, 4867, 49200, 49199, 52392, 49192, 49191, 49172, 49171,
        159, 158, 52394, 107, 103, 57, 51, 157, 156, 61,
        60, 53, 47
    };

    public TlsCipherSuiteSelector(IBitSetReader reader)
        : base(reader)
    {
    }

    protected virtual IDataCodec CreateDheKeyExchange()
    {
        throw new CodecException2(80);
    }

    protected virtual IDataCodec CreateEcdheKeyExchange()
    {
        throw new CodecException2(80);
    }

    protected virtual IShapeWriter CreatePskKeyExchange()
    {
        throw new CodecException2(80);
    }

    protected virtual IDataCodec CreateSrpKeyExchange()
    {
        throw new CodecException2(80);
    }

    protected override int[] GetCipherSuites()
    {
        return ArrayHelper.awyf(this.bjfu(), TlsCipherSuiteSelector.SupportedCipherSuites);
    }

    public override IResultProvider CreateSelectedKeyExchange()
    {
        // Codes 5 and 19 both lead to CreateSrpKeyExchange.
        switch (SecurityManager.askj().aimx())
        {
            case 3:
                return this.CreateDheKeyExchange();
            case 17:
                return this.CreateEcdheKeyExchange();
            case 5:
            case 19:
                return this.CreateSrpKeyExchange();
            case 1:
                return this.CreatePskKeyExchange();
            default:
                throw new CodecException2(80);
        }
    }
}
