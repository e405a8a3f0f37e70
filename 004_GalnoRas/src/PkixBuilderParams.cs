/*
 * PKIX path-building parameters that add a maximum path length, default 5, and a set of
 * certificate stores to PkixParams. The store set is copied into a new ObjectSet whenever it is
 * set, read or copied, so no caller shares the internal set. FromParams and Clone create a fresh
 * instance and fill it through SetParams. SetParams copies the builder-only fields only when the
 * source is itself a PkixBuilderParams.
 */
using System.Text;

internal sealed class PkixBuilderParams : PkixParams
{
    private int maxPathLength = 5;
    private IItemCollection2 certStores = new ObjectSet();

    public PkixBuilderParams(IItemCollection2 trustAnchors, IEqualityHelper targetConstraints) : base(trustAnchors)
    {
        SetTargetConstraints(targetConstraints);
    }

    public static PkixBuilderParams FromParams(PkixParams parameters)
    {
        // The source's target constraints are wrapped in a new CertificateFilter before building
        // the result.
        PkixBuilderParams result = new PkixBuilderParams(parameters.GetTrustAnchors(), new CertificateFilter(parameters.GetTargetConstraints()));
        result.SetParams(parameters);
        return result;
    }

    public int GetMaxPathLength()
    {
        return maxPathLength;
    }

    public void SetMaxPathLength(int value)
    {
        // -1 and any non-negative value are accepted. Anything below -1 throws and leaves the
        // current value unchanged.
        if (value < -1)
        {
            throw new InvalidParameterException("The maximum path length parameter can not be less than -1.");
        }
        maxPathLength = value;
    }

    public IItemCollection2 GetCertStores()
    {
        return new ObjectSet(certStores);
    }

    public void SetCertStores(IItemCollection2 stores)
    {
        // Null resets to an empty set, so certStores is never null.
        if (stores == null)
        {
            certStores = new ObjectSet();
            return;
        }
        certStores = new ObjectSet(stores);
    }

    protected override void SetParams(PkixParams parameters)
    {
        base.SetParams(parameters);
        // A plain PkixParams source keeps this instance's own path length and stores. For example,
        // FromParams on a base object leaves the length at 5.
        if (parameters is PkixBuilderParams builderParams)
        {
            maxPathLength = builderParams.maxPathLength;
            certStores = new ObjectSet(builderParams.certStores);
        }
    }

    public override object Clone()
    {
        PkixBuilderParams clone = new PkixBuilderParams(GetTrustAnchors(), GetTargetConstraints());
        clone.SetParams(this);
        return clone;
    }

    public override string ToString()
    {
        string newLine = EnvironmentHelpers.NewLine;
        StringBuilder builder = new StringBuilder();
        builder.Append("PkixBuilderParameters [" + newLine);
        builder.Append(base.ToString());
        builder.Append("  Maximum Path Length: ");
        // Only the maximum path length is added to the base text; the certificate stores are not
        // printed.
        builder.Append(GetMaxPathLength());
        builder.Append(newLine + "]" + newLine);
        return builder.ToString();
    }
}
