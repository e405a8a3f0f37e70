/*
 * Builds and returns a signature set from a and b, and requires b's signature source to be a uDb
 * or it throws ArgumentException. Between building the set and returning it, the qBb steps run in
 * a fixed order on the uDb's signature info and oVTimestampsSet. A UTC time from jBb.w is then
 * passed to the last step.
 */
using System;

internal sealed class XAb
{
    public eBb XAb1RIa(aBb a, YAb b)
    {
        var signatureSource = b.YAb1RIla();
        if (!(signatureSource is uDb))
            throw new ArgumentException(iEb.i(-612685769) + typeof(uDb).FullName, iEb.i(-612690631));

        var pOfficeDigSignatureInfo = ((uDb)signatureSource).h();
        var oVSignedData = qBb.h(pOfficeDigSignatureInfo, b);
        var vSignatureSet = qBb.g(a, b);
        // The cast takes the first element of a.aBb1RIg(), so it throws if that list is empty or
        // its first item is not an EDb.
        var oVTimestampsSet = (EDb)a.aBb1RIg()[0];
        qBb.f(oVTimestampsSet, b);
        qBb.e(oVTimestampsSet, b);
        qBb.d(pOfficeDigSignatureInfo, b);
        qBb.a(pOfficeDigSignatureInfo, a, oVSignedData, b);
        qBb.c(pOfficeDigSignatureInfo, b);

        DateTime timeUTC;
        try
        {
            timeUTC = jBb.w(b, null, -1);
        }
        catch (Exception exception)
        {
            // Any failure while reading the time is rethrown as iBb, and the final qBb.b step does
            // not run.
            throw new iBb(iEb.i(-612690638), exception);
        }
        qBb.b(pOfficeDigSignatureInfo, b, oVTimestampsSet, timeUTC, a.aBb1RIg());

        return vSignatureSet;
    }
}
