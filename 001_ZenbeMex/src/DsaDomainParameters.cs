/*
 * Holds three BigNumber2 values: prime, subgroup order and generator. They are fixed at
 * construction and exposed only through getters.
 */
using System;

internal sealed class DsaDomainParameters {
    private readonly BigNumber2 prime;
    private readonly BigNumber2 subgroupOrder;
    private readonly BigNumber2 generator;

    public DsaDomainParameters(BigNumber2 prime, BigNumber2 subgroupOrder, BigNumber2 generator) : this(prime, subgroupOrder, generator, false) {}

    /// <summary>
    /// Each argument first goes to cjt.aqeo with its own name. Unless skipValidation is true, five
    /// checks run in order, and the first failure throws ArgumentException: a relation between
    /// prime and subgroupOrder; a range test of generator against BigNumber2.eufr and a value
    /// derived from prime; a test on generator.eugn(subgroupOrder, prime); and eugs(20) on prime
    /// and then on subgroupOrder.
    /// </summary>
    public DsaDomainParameters(BigNumber2 prime, BigNumber2 subgroupOrder, BigNumber2 generator, bool skipValidation) {
        cjt.aqeo(prime, StringTable.cgza(1247024177));
        cjt.aqeo(subgroupOrder, StringTable.cgza(1247024169));
        cjt.aqeo(generator, StringTable.cgza(1247080718));
        if (!skipValidation) {
            if (!prime.euhc(cjt.aqen).eugp(subgroupOrder).Equals(cjt.aqem)) {
                throw new ArgumentException(StringTable.cgza(1246049493));
            }
            if (generator.CompareTo(BigNumber2.eufr) == -1 || generator.CompareTo(prime.euhc(cjt.aqen)) == 1) {
                throw new ArgumentException(StringTable.cgza(1246049453));
            }
            if (!generator.eugn(subgroupOrder, prime).Equals(cjt.aqen)) {
                throw new ArgumentException(StringTable.cgza(1246049417));
            }
            if (!prime.eugs(20)) {
                throw new ArgumentException(StringTable.cgza(1246049396));
            }
            if (!subgroupOrder.eugs(20)) {
                throw new ArgumentException(StringTable.cgza(1246049374));
            }
        }
        // The fields are assigned only after all checks pass, so no instance exists with rejected
        // values.
        this.prime = prime;
        this.subgroupOrder = subgroupOrder;
        this.generator = generator;
    }

    public BigNumber2 GetPrime() {
        return prime;
    }

    public BigNumber2 GetSubgroupOrder() {
        return subgroupOrder;
    }

    public BigNumber2 GetGenerator() {
        return generator;
    }
}
