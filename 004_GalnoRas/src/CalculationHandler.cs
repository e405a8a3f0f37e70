/*
 * Produces a discrete-logarithm key pair. Load stores the parameters, then each GetPage call draws
 * a new random private value and derives the public value from the parent node's keys.
 */
using System;

internal sealed class CalculationHandler : IPageSource
{
    private LastChildNavigator navigator;

    public void Load(EntropySource parameters)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException("parameters");
        }

        // The cast throws if the parameters are not a LastChildNavigator. GetPage needs Load to
        // run first, because navigator stays null until then.
        navigator = (LastChildNavigator)parameters;
    }

    public LayoutResult GetPage()
    {
        var pivotTableField = navigator.GetParentNode();

        // The second key bounds the private value, drawn between 1 and q − 1.
        BigNumber rows = GeneratePrivateValue(pivotTableField.GetSecondKey(), navigator.Random());
        BigNumber columns = CalculatePublicValue(pivotTableField.GetFirstKey(), pivotTableField.GetThirdKey(), rows);

        return new LayoutResult(
            new DeltaStep(columns, pivotTableField),
            new KeyComparison(rows, pivotTableField));
    }

    private static BigNumber GeneratePrivateValue(BigNumber q, RandomSource2 random)
    {
        BigNumber empty = BigNumber.One;
        BigNumber grandTotals = q.Subtract(BigNumber.One);
        return BigNumberHelper.RandomBetween(empty, grandTotals, random);
    }

    private static BigNumber CalculatePublicValue(BigNumber p, BigNumber g, BigNumber x)
    {
        // The public value is g^x mod p. For example, p = 23, g = 5 and x = 6 give 15625 mod 23 =
        // 8.
        return g.ModPow(x, p);
    }
}
