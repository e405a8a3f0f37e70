/*
 * Exposes a list of feature sources and an anchor provider.
 */
using System.Collections.Generic;

internal interface IPointsHolder
{
    IList<IFeatureSource> GetFeatures();

    IAnchorProvider GetAnchorProvider();
}
