/*
 * Static checks run on an attribute certificate (wFL) against a BFa parameter set. Each check
 * reports failure by throwing TFa, with a message from YFP.O and, where there is one, the inner
 * exception. v walks distribution points and hands each one to the private O, which scans the AFL
 * items from KFa.s and updates a shared vFa status and FFa reason mask in place. The remaining
 * methods stand alone: d handles critical extensions, c, t, n and B are single-condition checks, b
 * validates a path with MFa, and m gathers holder certificates from the parameter stores and
 * builds a path for each.
 */
using System;
using System.Collections.Generic;

internal static class pFa
{
    /// <summary>
    /// Fails on any critical extension that nothing accepts. eFg.f is handled here by passing
    /// KFa.H's result to CFm.v. Each cFa checker from BFaiFK3 then gets the remaining set and may
    /// remove entries from it, and whatever is left is appended to the thrown message.
    /// </summary>
    internal static void d(wFL attrCert, mFa certPath, mFa holderCertPath, BFa pkixParams)
    {
        ISet<string> criticalExtensions = attrCert.tFoiFd();
        if (criticalExtensions.Contains(eFg.f.e()))
        {
            try
            {
                CFm.v(KFa.H(attrCert, eFg.f));
            }
            catch (Exception innerException)
            {
                throw new TFa((string)YFP.O(-744864820), innerException);
            }
        }
        // The removal runs even when eFg.f was absent, so no checker ever sees that id.
        criticalExtensions.Remove(eFg.f.e());
        foreach (cFa item in (IEnumerable<cFa>)pkixParams.BFaiFK3())
        {
            item.cFaiFv(attrCert, certPath, holderCertPath, criticalExtensions);
        }
        // For example, if the set held eFg.f and one other id that no checker removed, the count
        // here is 1 and the message lists that id.
        if (criticalExtensions.Count > 0)
        {
            throw new TFa((string)YFP.O(-744864870) + criticalExtensions);
        }
    }

    /// <summary>
    /// Returns at once when BFaiFp is false. Checking continues only while the shared certStatus
    /// stays at 11 and reasonsMask.t() is false.
    /// </summary>
    internal static void v(wFL attrCert, BFa pkixParams, pFL issuerCert, DateTime validDate, IList<pFL> certPathCerts)
    {
        if (!pkixParams.BFaiFp())
        {
            return;
        }
        // When eFg.i is present the method returns without consulting any distribution point, but
        // only if neither eFg.T nor eFg.p is present as well.
        if (attrCert.tFoiFc(eFg.i) != null)
        {
            if (attrCert.tFoiFc(eFg.T) != null || attrCert.tFoiFc(eFg.p) != null)
            {
                throw new TFa((string)YFP.O(-744864959));
            }
            return;
        }
        CF4 crlDistPoints;
        try
        {
            crlDistPoints = CF4.v(KFa.H(attrCert, eFg.T));
        }
        catch (Exception innerException)
        {
            throw new TFa((string)YFP.O(-744868400), innerException);
        }
        try
        {
            KFa.i(crlDistPoints, pkixParams);
        }
        catch (Exception innerException2)
        {
            throw new TFa((string)YFP.O(-744868438), innerException2);
        }
        vFa certStatus = new vFa();
        FFa reasonsMask = new FFa();
        Exception lastException = null;
        int index = 0;
        bool validCrlFound = false;
        // A null crlDistPoints skips the loop and goes straight to the issuer-based attempt below.
        if (crlDistPoints != null)
        {
            vFm[] distributionPoints;
            try
            {
                distributionPoints = crlDistPoints.B();
            }
            catch (Exception innerException3)
            {
                throw new TFa((string)YFP.O(-744871753), innerException3);
            }
            try
            {
                // Ends at the first point that moves certStatus off 11 or makes reasonsMask.t()
                // true. Each call gets the object returned by BFaiFc3 rather than pkixParams
                // itself. An exception from O ends the whole loop, not just that point.
                for (; index < distributionPoints.Length && certStatus.n() == 11 && !reasonsMask.t(); index++)
                {
                    BFa paramsCopy = (BFa)pkixParams.BFaiFc3();
                    O(distributionPoints[index], attrCert, paramsCopy, validDate, issuerCert, certStatus, reasonsMask, certPathCerts);
                    // Set only after O returns normally, so a point that threw never counts.
                    validCrlFound = true;
                }
            }
            catch (Exception ex)
            {
                lastException = new Exception((string)YFP.O(-744865015), ex);
            }
        }
        // Fallback for when the status is still undecided: a distribution point is built from the
        // first name in attrCert's wFLiFO list, wrapped as an mFm with tag 4 inside a cFm with tag
        // 0, and checked the same way.
        if (certStatus.n() == 11 && !reasonsMask.t())
        {
            try
            {
                YFg issuer;
                try
                {
                    issuer = YFg.u3(attrCert.wFLiFO().c()[0].c());
                }
                catch (Exception innerException4)
                {
                    throw new Exception((string)YFP.O(-744865574), innerException4);
                }
                vFm distributionPoint = new vFm(new cFm(0, (WC9)new OFm(new mFm(4, (WC9)issuer))), (wFm)null, (OFm)null);
                BFa paramsCopy2 = (BFa)pkixParams.BFaiFc3();
                O(distributionPoint, attrCert, paramsCopy2, validDate, issuerCert, certStatus, reasonsMask, certPathCerts);
                validCrlFound = true;
            }
            catch (Exception innerException5)
            {
                // Overwrites any exception kept from the loop above, using the same message.
                lastException = new Exception((string)YFP.O(-744865015), innerException5);
            }
        }
        // validCrlFound is still false here only if every O call threw or none ran, for example
        // when crlDistPoints was null and the fallback threw.
        if (!validCrlFound)
        {
            throw new TFa((string)YFP.O(-744865640), lastException);
        }
        if (certStatus.n() != 11)
        {
            eFa? revocationDate = certStatus.c();
            // Any status other than 11 is reported with the date from certStatus.c(), read through
            // .Value, and the jFa.n text at that status index.
            throw new TFa((string)YFP.O(-744865678) + revocationDate.Value.ToString((string)YFP.O(-744868532)) + YFP.O(-744868599) + jFa.n[certStatus.n()]);
        }
        // Status 11 with an incomplete reasonsMask is changed to 12, which the next check rejects.
        if (!reasonsMask.t() && certStatus.n() == 11)
        {
            certStatus.B(12);
        }
        if (certStatus.n() == 12)
        {
            throw new TFa((string)YFP.O(-744865728));
        }
    }

    /// <summary>
    /// Each name from BFaiFW must be absent (wFLiFA returns null) and each name from BFaiFC must be
    /// present. The first violation throws with that name in the message, and empty lists pass.
    /// </summary>
    internal static void c(wFL attrCert, BFa pkixParams)
    {
        foreach (string item in (IEnumerable<string>)pkixParams.BFaiFW())
        {
            if (attrCert.wFLiFA(item) != null)
            {
                throw new TFa((string)YFP.O(-744865788) + item + YFP.O(-745830588));
            }
        }
        foreach (string item2 in (IEnumerable<string>)pkixParams.BFaiFC())
        {
            if (attrCert.wFLiFA(item2) == null)
            {
                throw new TFa((string)YFP.O(-744865320) + item2 + YFP.O(-745830588));
            }
        }
    }

    /// <summary>
    /// Passes the value KFa.O derives from pkixParams to attrCert.wFLiFT. Only yFx and sFx are
    /// turned into TFa, both with the same message; any other exception propagates unchanged.
    /// </summary>
    internal static void t(wFL attrCert, BFa pkixParams)
    {
        try
        {
            attrCert.wFLiFT(KFa.O(pkixParams));
        }
        catch (yFx innerException)
        {
            throw new TFa((string)YFP.O(-744865381), innerException);
        }
        catch (sFx innerException2)
        {
            throw new TFa((string)YFP.O(-744865381), innerException2);
        }
    }

    /// <summary>
    /// Accepts the issuer certificate when a yFa entry from BFaiFR matches it, either because its
    /// pFLiFU().U3(false, YFg.J) equals the entry's O() or because the certificate equals the
    /// entry's b(). An empty list always throws.
    /// </summary>
    internal static void n(pFL acIssuerCert, BFa pkixParams)
    {
        foreach (yFa item in (IEnumerable<yFa>)pkixParams.BFaiFR())
        {
            if (acIssuerCert.pFLiFU().U3(false, YFg.J).Equals(item.O()) || acIssuerCert.Equals(item.b()))
            {
                return;
            }
        }
        throw new TFa((string)YFP.O(-744865427));
    }

    /// <summary>
    /// Rejects the certificate if pFLiFH is non-null with positions 0 and 1 both false, so {false,
    /// true} passes and {false, false} throws. A null array skips that check. Any pFLiFK value
    /// other than -1 is also rejected.
    /// </summary>
    internal static void B(pFL acIssuerCert, BFa pkixParams)
    {
        if (acIssuerCert.pFLiFH() != null && !acIssuerCert.pFLiFH()[0] && !acIssuerCert.pFLiFH()[1])
        {
            throw new TFa((string)YFP.O(-744865503));
        }
        if (acIssuerCert.pFLiFK() != -1)
        {
            throw new TFa((string)YFP.O(-744864058));
        }
    }

    /// <summary>
    /// Returns the eFa from MFaiFd on a fresh MFa. A TFa is re-wrapped with this method's message,
    /// and other exception types pass through.
    /// </summary>
    internal static eFa b(mFa certPath, BFa pkixParams)
    {
        MFa validator = new MFa();
        try
        {
            return validator.MFaiFd(certPath, pkixParams);
        }
        catch (TFa innerException)
        {
            throw new TFa((string)YFP.O(-744864118), innerException);
        }
    }

    /// <summary>
    /// Collects candidate holder certificates into one set, builds a path from each with OFa, and
    /// returns v() of the last successful build.
    /// </summary>
    internal static mFa m(wFL attrCert, BFa pkixParams)
    {
        NFa result = null;
        HashSet<pFL> holderCerts = new HashSet<pFL>();
        // Entity-name lookup: the selector is given u() once, then R is called with each name in
        // turn before CFt.d runs against the BFaiFm3 stores.
        if (attrCert.wFLiFm().O() != null)
        {
            FFy selector = new FFy();
            selector.h(attrCert.wFLiFm().u());
            YFg[] entityNames = attrCert.wFLiFm().O();
            for (int i = 0; i < entityNames.Length; i++)
            {
                try
                {
                    selector.R(entityNames[i]);
                    CFt.d<pFL>(holderCerts, selector, pkixParams.BFaiFm3());
                }
                catch (Exception innerException)
                {
                    throw new TFa((string)YFP.O(-744874188), innerException);
                }
            }
            if (holderCerts.Count < 1)
            {
                throw new TFa((string)YFP.O(-744864213));
            }
        }
        if (attrCert.wFLiFm().m() != null)
        {
            // Unlike the first selector, this one never gets u(); only R is called on it.
            FFy selector2 = new FFy();
            YFg[] issuerNames = attrCert.wFLiFm().m();
            for (int j = 0; j < issuerNames.Length; j++)
            {
                try
                {
                    selector2.R(issuerNames[j]);
                    CFt.d<pFL>(holderCerts, selector2, pkixParams.BFaiFm3());
                }
                catch (Exception innerException2)
                {
                    throw new TFa((string)YFP.O(-744874188), innerException2);
                }
            }
            // The count is taken over the combined set, so certificates found by the entity-name
            // branch also satisfy this check.
            if (holderCerts.Count < 1)
            {
                throw new TFa((string)YFP.O(-744863812));
            }
        }
        bFa builderParams = bFa.c(pkixParams);
        TFa lastException = null;
        // The same builderParams is reused for every certificate, with a new target selector
        // passed to BFaiFD each time.
        foreach (pFL item in holderCerts)
        {
            FFy targetSelector = new FFy();
            targetSelector.s(item);
            builderParams.BFaiFD(targetSelector);
            OFa builder = new OFa();
            try
            {
                result = builder.OFaiFv(builderParams);
            }
            catch (gFa ex)
            {
                lastException = new TFa((string)YFP.O(-744863907), ex);
            }
        }
        // A gFa from any candidate is rethrown here, whether or not another candidate built a
        // path.
        if (lastException != null)
        {
            throw lastException;
        }
        return result.v();
    }

    /// <summary>
    /// Checks attrCert against the AFL items KFa.s returns for one distribution point, updating the
    /// caller's certStatus and reasonMask in place. Returns quietly when eFg.i is present.
    /// </summary>
    private static void O(vFm distributionPoint, wFL attrCert, BFa pkixParams, DateTime validDate, pFL issuerCert, vFa certStatus, FFa reasonMask, IList<pFL> certPathCerts)
    {
        if (attrCert.tFoiFc(eFg.i) != null)
        {
            return;
        }
        DateTime utcNow = DateTime.UtcNow;
        // A validDate later than the current UTC time is rejected before any lookup.
        if (validDate.CompareTo(utcNow) > 0)
        {
            throw new Exception((string)YFP.O(-744868717));
        }
        HashSet<AFL> crls = KFa.s(distributionPoint, attrCert, utcNow, pkixParams);
        bool validCrlFound = false;
        Exception lastException = null;
        FFa interimReasonsMask;
        foreach (AFL item in crls)
        {
            // Once the status leaves 11 or the mask is complete, the scan stops even if more items
            // remain.
            if (certStatus.n() != 11 || reasonMask.t())
            {
                break;
            }
            HashSet<oFf> keys;
            try
            {
                interimReasonsMask = jFa.Y(item, distributionPoint);
                // Skips the item when interimReasonsMask.B(reasonMask) is false. A skipped item
                // neither sets validCrlFound nor records an exception.
                if (!interimReasonsMask.B(reasonMask))
                {
                    continue;
                }
                keys = jFa.M(item, attrCert, null, null, pkixParams, certPathCerts);
                oFf key = jFa.T(item, keys);
                AFL deltaCrl = null;
                // deltaCrl stays null unless BFaiFL is true; jFa.x and jFa.k below receive it
                // either way.
                if (pkixParams.BFaiFL())
                {
                    deltaCrl = jFa.K(KFa.A(utcNow, pkixParams, item), key);
                }
                // Unless BFaiFn3 is 1, attrCert's wFLiFg must not be earlier than the item's
                // AFLiFU.
                if (pkixParams.BFaiFn3() != 1 && attrCert.wFLiFg().CompareTo(item.AFLiFU()) < 0)
                {
                    throw new Exception((string)YFP.O(-744868737));
                }
                jFa.b(distributionPoint, attrCert, item);
                jFa.B(distributionPoint, attrCert, item);
                jFa.x(deltaCrl, item, pkixParams);
                // jFa.k runs with deltaCrl before jFa.S runs with the item itself, and both
                // receive certStatus.
                jFa.k(validDate, deltaCrl, attrCert, certStatus, pkixParams);
                jFa.S(validDate, item, attrCert, certStatus);
                // Status 8 is turned back into 11, so it neither stops the scans nor is reported
                // by v.
                if (certStatus.n() == 8)
                {
                    certStatus.B(11);
                }
                // The mask is merged only after every check above has passed for this item.
                reasonMask.c(interimReasonsMask);
                validCrlFound = true;
            }
            catch (Exception ex2)
            {
                // A failing item is recorded and the scan moves on, so only the last failure
                // survives.
                lastException = ex2;
            }
        }
        // Thrown only when no item passed all checks.
        if (!validCrlFound)
        {
            throw lastException;
        }
    }
}
