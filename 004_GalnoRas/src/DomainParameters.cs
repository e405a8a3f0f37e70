/// <summary>
/// Holds elliptic-curve domain parameters: curve, generator point, order, cofactor and seed, with
/// equality and hashing over all five. The seed passes through ArrayUtilities.CloneBytes both when
/// stored and when returned by GetSeed.
/// </summary>
internal sealed class DomainParameters {
    internal FormatBase curve;

    internal byte[] seed;

    internal EllipticCurvePoint generator;

    internal BigNumber order;

    internal BigNumber cofactor;

    /// <summary>
    /// Curve, generator, order and cofactor must be non-null or ArgumentNullException names the
    /// parameter, while the seed is not checked here.
    /// </summary>
    public DomainParameters(FormatBase curve, EllipticCurvePoint g, BigNumber n, BigNumber h, byte[] seed) {
    if (curve == null) {
        throw new System.ArgumentNullException("curve");
    }
    if (g == null) {
        throw new System.ArgumentNullException("g");
    }
    if (n == null) {
        throw new System.ArgumentNullException("n");
    }
    if (h == null) {
        throw new System.ArgumentNullException("h");
    }
    this.curve = curve;
    generator = g;
    order = n;
    cofactor = h;
    this.seed = ArrayUtilities.CloneBytes(seed);
}
    public FormatBase GetCurve() {
    return curve;
}
    public EllipticCurvePoint GetGenerator() {
    return generator;
}
    public BigNumber GetOrder() {
    return order;
}
    public BigNumber GetCofactor() {
    return cofactor;
}
    public byte[] GetSeed() {
    return ArrayUtilities.CloneBytes(seed);
}
    /// <summary>
    /// Same reference returns true at once, and a null or non-DomainParameters argument returns
    /// false before any field is compared.
    /// </summary>
    public override bool Equals(object obj) {
    if (obj == (object)this) {
        return true;
    }
    DomainParameters other = obj as DomainParameters;
    if (other == null) {
        return false;
    }
    return ParametersEqual(other);
}
    protected bool ParametersEqual(DomainParameters other) {
    return curve.Equals((object)other.curve)
        && generator.Equals((object)other.generator)
        && order.Equals((object)other.order)
        && cofactor.Equals((object)other.cofactor)
        && ArrayUtilities.ByteArraysEqual(seed, other.seed);
}
    /// <summary>
    /// XORs the hashes of the same five fields that Equals compares.
    /// </summary>
    public override int GetHashCode() {
    return curve.GetHashCode() ^ generator.GetHashCode() ^ order.GetHashCode() ^ cofactor.GetHashCode() ^ ArrayUtilities.ComputeHash(seed);
}
}
