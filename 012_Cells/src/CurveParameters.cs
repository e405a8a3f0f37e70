/// <summary>
/// Holds three required big numbers, modulus, coefficient and order, and can check them against one
/// another before storing them. The constructor first rejects a null argument. Unless skipCheck is
/// true, it then runs five checks, each of which throws ArgumentException on failure. The getters
/// return the stored references as they are.
/// </summary>
internal sealed class CurveParameters
{
    private readonly BigNumber2 modulus;
    private readonly BigNumber2 coefficient;
    private readonly BigNumber2 order;

    public CurveParameters(BigNumber2 modulus, BigNumber2 coefficient, BigNumber2 order, bool skipCheck)
    {
        // These null checks run even when skipCheck is true.
        ExchangeHelpers.RequireNotNull(modulus, StringPool.Lookup(-187791466));
        ExchangeHelpers.RequireNotNull(coefficient, StringPool.Lookup(-187831547));
        ExchangeHelpers.RequireNotNull(order, StringPool.Lookup(-187799918));

        if (!skipCheck)
        {
            if (!modulus.anwn(ExchangeHelpers.Zero).anwa(coefficient).Equals(ExchangeHelpers.One))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188407992));
            }
            // order is rejected when it compares below BigNumber2.anvb (result -1) or above
            // modulus.anwn(Zero) (result 1). Equal values pass.
            if (order.anwc(BigNumber2.anvb) == -1 || order.anwc(modulus.anwn(ExchangeHelpers.Zero)) == 1)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188408016));
            }
            if (!order.anvv(coefficient, modulus).Equals(ExchangeHelpers.Zero))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188408044));
            }
            // Both modulus and coefficient must pass anwi(20) before any value is stored.
            if (!modulus.anwi(20))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188407829));
            }
            if (!coefficient.anwi(20))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188407871));
            }
        }
        this.modulus = modulus;
        this.coefficient = coefficient;
        this.order = order;
    }

    public BigNumber2 GetModulus()
    {
        return this.modulus;
    }

    public BigNumber2 GetCoefficient()
    {
        return this.coefficient;
    }

    public BigNumber2 GetOrder()
    {
        return this.order;
    }
}
