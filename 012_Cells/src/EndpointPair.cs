/*
 * Bundles a source and a target Endpoint that must share one curve, plus an inversion flag, and
 * precomputes an IPoint accessor for each endpoint at construction. The getters only return the
 * stored values.
 */
using System;

internal sealed class EndpointPair : CipherParameters
{
    private readonly bool inverted;

    private readonly Endpoint source;

    private readonly IPoint sourceAccessor;

    private readonly Endpoint target;

    private readonly IPoint targetAccessor;

    public EndpointPair(bool isInverted, Endpoint sourceEndpoint, Endpoint targetEndpoint)
    {
        if (sourceEndpoint == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188370672));
        }
        if (targetEndpoint == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188370459));
        }
        CurveParameters2 curve = sourceEndpoint.auec();
        // Both endpoints must report equal curves from auec(), because both accessors below are
        // derived from that single curve's cagy() value.
        if (!curve.Equals(targetEndpoint.auec()))
        {
            throw new ArgumentException(StringPool.Lookup(-188367577));
        }
        IProviderFactory factory = new BchEncoder();
        inverted = isInverted;
        source = sourceEndpoint;
        sourceAccessor = factory.pau(curve.cagy(), sourceEndpoint.ztk()).brrd();
        target = targetEndpoint;
        targetAccessor = factory.pau(curve.cagy(), targetEndpoint.ztk()).brrd();
    }

    public bool IsInverted()
    {
        return inverted;
    }

    public Endpoint GetSource()
    {
        return source;
    }

    public IPoint GetSourceAccessor()
    {
        return sourceAccessor;
    }

    public Endpoint GetTarget()
    {
        return target;
    }

    public IPoint GetTargetAccessor()
    {
        return targetAccessor;
    }
}
