/*
 * Finds a certificate chain for signature checking. Resolve collects the certificates that the
 * context's matcher accepts, gathers signatures for each subject part, and tries each signature as
 * the start of a depth-first search. BuildPath walks issuers recursively until it reaches a trust
 * anchor, then resolves attributes for the chain it has found. Failures inside BuildPath are not
 * thrown; the latest one is kept in lastError and reported only when no chain is found. lastError
 * persists across Resolve calls on the same instance.
 */
using System;
using System.Collections.Generic;

internal sealed class DependencyResolver2
{
    /// <summary>
    /// Written only by BuildPath's catch block; read only by Resolve after every candidate has
    /// failed.
    /// </summary>
    private System.Exception lastError;

    /// <summary>
    /// Ctor
    /// </summary>
    public DependencyResolver2()
        : base()
    {
    }

    public ResultCollection Resolve(ValidationContext context)
    {
        // Any other matcher type, or none, throws a ProcessException that names both types.
        CertificateMatcher matcher = context.GetMatcher() as CertificateMatcher;
        if (matcher == null)
            throw new ProcessException(StringTable.GetString(1246126969) + typeof(CertificateMatcher).FullName + StringTable.GetString(1246126921) + typeof(DependencyResolver2).FullName + StringTable.GetString(1246126917));

        HashSet<Certificate2> certificates;
        try
        {
            certificates = CollectMatches((IFilter<Certificate2>)matcher, context.GetCertificateSelectors());
        }
        catch (Exception ex)
        {
            throw new ProcessException(StringTable.GetString(1246126903), ex);
        }

        // Finding no matching certificate is an error, not an empty result.
        if (certificates.Count == 0)
            throw new ProcessException(StringTable.GetString(1246126853));

        ResultCollection result = null;


        foreach (Certificate2 certificate in certificates)
        {
            // One selector is reused for every subject part. Each SetSubject replaces the previous
            // subject before matches are added.
            RecordBase3 selector = new RecordBase3();
            ExpressionNode[] parts = certificate.GetSubject().GetParts();
            // The set merges signatures that several subject parts find, so each one is tried only
            // once.
            HashSet<DigitalSignature2> signatures = new HashSet<DigitalSignature2>();
            for (int i = 0; i < parts.Length; i++)
            {
                try
                {
                    selector.SetSubject(parts[i]);
                    CollectionHelpers.AddMatches<DigitalSignature2>(signatures, selector, context.GetSignatureSources());
                }
                catch (Exception ex)
                {
                    throw new ProcessException(StringTable.GetString(1246126788), ex);
                }
            }

            if (signatures.Count < 1)
                throw new ProcessException(StringTable.GetString(1246126705));

            // The path is shared by all starting signatures of a certificate. A failed BuildPath
            // removes what it added, so the list is empty again before the next try.
            List<DigitalSignature2> path = new List<DigitalSignature2>();
            foreach (DigitalSignature2 signature in signatures)
            {
                // The first non-null result ends this loop and, through the check below, the
                // certificate loop too.
                result = BuildPath(certificate, signature, context, path);

                if (result != null)
                    break;
            }

            if (result != null)
                break;
        }

        if (result == null && lastError != null)
            throw new ProcessException(StringTable.GetString(1246126633), lastError);

        // Reached when every candidate was rejected by BuildPath's early checks (a cycle, an
        // excluded signature or a path too long), or when every issuer was skipped, since none of
        // these record an error.
        if (result == null && lastError == null)
            throw new ProcessException(StringTable.GetString(1246126576));

        return result;
    }

    private ResultCollection BuildPath(Certificate2 certificate, DigitalSignature2 signature, ValidationContext context, IList<DigitalSignature2> path)
    {
        // Returns null without recording an error: for a signature already on the path, so cycles
        // end here, for an excluded signature, and when the path is too long.
        if (path.Contains(signature))
            return null;

        if (context.GetExcludedSignatures().Contains(signature))
            return null;

        // -1 means no limit. With a maximum of 2, a path of 4 entries is rejected (4 - 1 = 3 > 2),
        // while one of 3 entries goes on (2 > 2 is false).
        if (context.GetMaxPathLength() != -1 && path.Count - 1 > context.GetMaxPathLength())
            return null;

        // Added before the search and removed at the end if no result is found, so on success the
        // list holds the chain from the start signature to the root.
        path.Add(signature);

        ResultCollection result = null;

        AttributeResolver resolver = new AttributeResolver();
        try
        {
            // On reaching a root, the current path becomes the request, and the result carries the
            // anchor, policy tree and public key from the resolved attributes.
            if (ChainBuilder.IsRoot(signature, context.GetTrustAnchors()))
            {
                var request = new QueryRequest(path);
                QueryResult queryResult;

                try
                {
                    queryResult = resolver.ResolveAttribute(request, context);
                }
                catch (Exception ex)
                {
                    throw new System.Exception(StringTable.GetString(1246126536), ex);
                }
                return new ResultCollection(request, queryResult.GetAnchor(), queryResult.GetPolicyTree(), queryResult.GetPublicKey());
            }

            try
            {
                ChainBuilder.FindIssuers(signature, (SecurityOptions)context);
            }
            catch (LayoutException2 ex)
            {
                throw new System.Exception(StringTable.GetString(1246126495), ex);
            }

            HashSet<DigitalSignature2> issuers;

            try
            {
                issuers = ChainBuilder.FindIssuers(signature, context);
            }
            catch (Exception ex)
            {
                throw new System.Exception(StringTable.GetString(1246126421), ex);
            }

            // Having no issuer throws, and the catch below turns that into lastError.
            if (issuers.Count < 1)
                throw new System.Exception(StringTable.GetString(1246126337));

            foreach (DigitalSignature2 issuer in issuers)
            {
                // Issuers for which the one-argument IsRoot holds are skipped and never searched.
                if (ChainBuilder.IsRoot(issuer))
                    continue;

                result = BuildPath(certificate, issuer, context, path);

                if (result != null)
                    break;
            }
        }
        catch (Exception ex)
        {
            // Every exception in the search ends here, including those thrown on purpose above.
            // The method then returns null and the caller moves on to the next candidate.
            lastError = new System.Exception(StringTable.GetString(1246126264), ex);
        }


        if (result == null)
            path.Remove(signature);

        return result;
    }

    /// <summary>
    /// Merges the matches from all selectors into one set, so duplicates count once; an empty
    /// selector list gives an empty set. One failing selector aborts the whole collection with a
    /// wrapped exception.
    /// </summary>
    internal static HashSet<Certificate2> CollectMatches(IFilter<Certificate2> filter, IList<ItemCollection5<Certificate2>> selectors)
    {
        HashSet<Certificate2> matches = new HashSet<Certificate2>();
        foreach (ItemCollection5<Certificate2> selector in selectors)
        {
            try
            {
                matches.UnionWith(selector.EnumerateMatches(filter));
            }
            catch (Exception ex)
            {
                throw new System.Exception(StringTable.GetString(1246126222), ex);
            }
        }

        return matches;
    }
}
