/*
 * Provides static validation steps for a document model, each reporting failure as a
 * ValidationException that wraps the underlying error where there is one. ApplyVisitors passes a
 * set of critical names to the configured rules and rejects any names still left in it.
 * VerifySignatures sends each processed item, or a fallback built from the first entry's name,
 * through VerifySigner. All attempts share one ProcessingState and one ResultFlag, and the
 * attempts stop once the state leaves code 11 or flags.dtvk() turns true. The remaining methods
 * check field names, issuer and key usage, assign settings, run a query, and verify collected
 * certificate sources.
 */
using System;
using System.Collections.Generic;

internal static class NodeValidator
{
    // Methods.
    internal static void ApplyVisitors(DocumentModel2 model, QueryRequest request, QueryRequest secondaryRequest, SecurityOptions options)
    {
        // The rules receive this same set as an ICollection, and any name still in it after they
        // run causes rejection.
        ISet<string> criticalNames = model.afmk();
        // When the dtwu anchor name is critical, its value must convert through ObjectConverter
        // and WrapperSequence. Any failure becomes a ValidationException.
        if (criticalNames.Contains(AnchorInfo.dtwu.czge()))
        {
            try
            {
                WrapperSequence.FromObject((object) ObjectConverter.aamb((ObjectWrapper) model, AnchorInfo.dtwu));
            }
            catch (Exception ex)
            {
                throw new ValidationException(StringTable.cgza(1246119756), ex);
            }
        }

        // The name is removed after its own check, so no rule sees it and it never counts as left
        // over. Removing an absent name changes nothing.
        criticalNames.Remove(AnchorInfo.dtwu.czge());
        foreach (ValidationRule rule in options.cqbb())
        {
            rule.ahdn(model, request, secondaryRequest, (ICollection<string>) criticalNames);
        }

        // The message ends with the leftover names joined by commas, for example "a, b".
        if (criticalNames.Count > 0)
        {
            string message = StringTable.cgza(1246119702);
            ISet<string> remaining = criticalNames;
            string remainingText;
            if (criticalNames == null)
            {
                remainingText = null;
            }
            else
            {
                remainingText = string.Join(", ", remaining);
            }

            throw new ValidationException(message + remainingText);
        }
    }

    internal static void VerifySignatures(DocumentModel2 model, SecurityOptions options, ByteSource3 signer, DateTime validationTime, IList<ByteSource3> trusted)
    {
        // The whole method is skipped unless the options enable it.
        if (!options.bafu())
        {
            return;
        }

        // When the dtwt entry exists, dtwf and dtwn must both be absent. The method then returns
        // without verifying any signer.
        if (model.afmk(AnchorInfo.dtwt) != null)
        {
            if (model.afmk(AnchorInfo.dtwf) != null || model.afmk(AnchorInfo.dtwn) != null)
            {
                throw new ValidationException(StringTable.cgza(1246119631));
            }

            return;
        }

        ProcessingState state;
        ResultFlag flags;
        int index;
        ParserHandle handle;
        Exception lastError;
        bool attempted;
        ProcessedItem[] items;
        try
        {
            handle = ParserHandle.dfer((object) ObjectConverter.aamb((ObjectWrapper) model, AnchorInfo.dtwf));
        }
        catch (Exception ex)
        {
            throw new ValidationException(StringTable.cgza(1246120280), ex);
        }

        try
        {
            // The result is discarded; only a thrown exception matters here. Each stage wraps its
            // failure with its own message.
            ObjectConverter.aamb(handle, options);
        }
        catch (Exception ex)
        {
            throw new ValidationException(StringTable.cgza(1246120230), ex);
        }

        // The state and flags are shared by every VerifySigner call below, so the outcome of one
        // attempt carries into the next.
        state = new ProcessingState();
        flags = new ResultFlag();
        lastError = null;
        attempted = false;
        if (handle != null)
        {
            try
            {
                items = handle.dfer();
            }
            catch (Exception ex)
            {
                throw new ValidationException(StringTable.cgza(1246125625), ex);
            }

            try
            {
                // The loop runs only while the state code is 11 and dtvk is false. An exception
                // from any item ends the remaining items and is kept as lastError instead of being
                // thrown. attempted is set only after VerifySigner returns.
                for (index = 0; index < items.Length && (state.eyyb() == 11 && !flags.dtvk()); index++)
                {
                    SecurityOptions itemOptions = (SecurityOptions) options.bafv();
                    VerifySigner(items[index], model, itemOptions, validationTime, signer, state, flags, trusted);
                    attempted = true;
                }
            }
            catch (Exception ex)
            {
                lastError = new Exception(StringTable.cgza(1246119559), ex);
            }
        }

        // The fallback runs if the items left the state at 11 and dtvk false. It builds one more
        // item from the ewmy value of the first eymg entry, wrapped in an AlgorithmIdentifier with
        // 4 inside a FunctionCall.
        if (state.eyyb() == 11 && !flags.dtvk())
        {
            try
            {
                DistinguishedName name;
                try
                {
                    name = DistinguishedName.FromObject((object) model.cvkx().eymg()[0].ewmy());
                }
                catch (Exception ex)
                {
                    throw new Exception(StringTable.cgza(1246119510), ex);
                }

                ProcessedItem fallback = new ProcessedItem(new FunctionCall(0, (Asn1Encodable) new ElementSequence(new AlgorithmIdentifier(4, (Asn1Encodable) name))), (BoundedRange) null, (ElementSequence) null);
                SecurityOptions fallbackOptions = (SecurityOptions) options.bafv();
                VerifySigner(fallback, model, fallbackOptions, validationTime, signer, state, flags, trusted);
                attempted = true;
            }
            catch (Exception ex)
            {
                lastError = new Exception(StringTable.cgza(1246119559), ex);
            }
        }

        // This throws only if no VerifySigner call returned normally. lastError holds the most
        // recent failure, if any.
        if (!attempted)
        {
            throw new ValidationException(StringTable.cgza(1246119440), lastError);
        }

        if (state.eyyb() != 11)
        {
            // Any state other than 11 is reported with the formatted eyya time and the
            // ValidationHelpers.endi entry indexed by the state code.
            string time = state.eyya().Value.ToString(StringTable.cgza(1246120140));
            throw new ValidationException(StringTable.cgza(1246119422) + time + StringTable.cgza(1246120071) + ValidationHelpers.endi[state.eyyb()]);
        }

        // A state of 11 with dtvk false becomes 12, and 12 always throws next. Success therefore
        // requires dtvk to be true with the state at 11.
        if (!flags.dtvk() && state.eyyb() == 11)
        {
            state.eyya(12);
        }

        if (state.eyyb() == 12)
        {
            throw new ValidationException(StringTable.cgza(1246119368));
        }
    }

    internal static void ValidateFieldNames(DocumentModel2 model, SecurityOptions options)
    {
        // Any forbidden name that is present fails before the required names are checked. cvkt
        // returning null means the name is absent.
        foreach (string forbiddenName in options.cqba())
        {
            if (model.cvkt(forbiddenName) != null)
            {
                throw new ValidationException(StringTable.cgza(1246119316) + forbiddenName + StringTable.cgza(1247084107));
            }
        }

        foreach (string requiredName in options.cqaz())
        {
            if (model.cvkt(requiredName) == null)
            {
                throw new ValidationException(StringTable.cgza(1246119248) + requiredName + StringTable.cgza(1247084107));
            }
        }
    }

    internal static void AssignSettings(DocumentModel2 model, SecurityOptions options)
    {
        // Only LayoutException and CryptoError are rewrapped; other exceptions pass through
        // unchanged.
        try
        {
            model.cvku(ObjectConverter.aamb(options));
        }
        catch (LayoutException ex)
        {
            throw new ValidationException(StringTable.cgza(1246119189), ex);
        }
        catch (CryptoError ex)
        {
            throw new ValidationException(StringTable.cgza(1246119189), ex);
        }
    }

    internal static void ValidateIssuer(ByteSource3 source, SecurityOptions options)
    {
        // Returns on the first rule whose dolw equals the source name formatted with the alternate
        // labels, or whose dolu equals the source. An empty rule list or no match throws.
        foreach (IssuerRule rule in options.cqay())
        {
            IDictionary<AlgorithmIdentifier2, string> labels = DistinguishedName.AlternateLabels;
            if (source.zle().FormatRfc(false, labels).Equals(rule.dolw()) || source.Equals((object) rule.dolu()))
            {
                return;
            }
        }

        throw new ValidationException(StringTable.cgza(1246119139));
    }

    internal static void ValidateKeyUsage(ByteSource3 source, SecurityOptions options)
    {
        // A null zlq array skips the first check; otherwise, both of its first two entries being
        // false fails. Any zls value other than -1 also fails.
        if (source.zlq() != null && !source.zlq()[0] && !source.zlq()[1])
        {
            throw new ValidationException(StringTable.cgza(1246119087));
        }

        if (source.zls() != -1)
        {
            throw new ValidationException(StringTable.cgza(1246118986));
        }
    }

    internal static QueryResult RunQuery(QueryRequest request, SecurityOptions options)
    {
        QueryExecutor executor = new QueryExecutor();
        try
        {
            // Only a ValidationException is rewrapped with the query message; other exceptions
            // propagate as they are.
            return executor.edee(request, options);
        }
        catch (ValidationException ex)
        {
            throw new ValidationException(StringTable.cgza(1246118918), ex);
        }
    }

    internal static QueryRequest CollectRecipients(DocumentModel2 model, SecurityOptions options)
    {
        HashSet<ByteSource3> sources;
        int i, j;
        CertificateChain primaryChain;
        ValidationException failure;
        ResultCollection result = null;
        sources = new HashSet<ByteSource3>();
        DistinguishedName[] primaryNames;
        CertificateChain secondaryChain;
        DistinguishedName[] secondaryNames;
        ValidationContext context;
        CertificateChain candidateChain;
        // The primary chain starts with egnw and then grows by one name per pass, so each
        // collection call sees the chain so far.
        if (model.cvkw().egnv() != null)
        {
            primaryChain = new CertificateChain();
            primaryChain.cjwj(model.cvkw().egnw());
            primaryNames = model.cvkw().egnv();
            for (i = 0; i < primaryNames.Length; i ++)
            {
                try
                {
                    primaryChain.cjwj(primaryNames[i]);
                    ChainCollector.ascl<ByteSource3>(sources, primaryChain, options.cqav());
                }
                catch (Exception ex)
                {
                    throw new ValidationException(StringTable.cgza(1246126788), ex);
                }
            }

            // Sources form a set, so duplicates found in different passes count once.
            if (sources.Count < 1)
            {
                throw new ValidationException(StringTable.cgza(1246116773));
            }
        }

        if (model.cvkw().egnu() != null)
        {
            // Unlike the primary chain, the secondary chain has no starting entry.
            secondaryChain = new CertificateChain();
            secondaryNames = model.cvkw().egnu();
            for (j = 0; j < secondaryNames.Length; j ++)
            {
                try
                {
                    secondaryChain.cjwj(secondaryNames[j]);
                    ChainCollector.ascl<ByteSource3>(sources, secondaryChain, options.cqav());
                }
                catch (Exception ex)
                {
                    throw new ValidationException(StringTable.cgza(1246126788), ex);
                }
            }

            // Sources from the primary pass count toward this check too, because both passes fill
            // one shared set.
            if (sources.Count < 1)
            {
                throw new ValidationException(StringTable.cgza(1246116668));
            }
        }

        context = ValidationContext.bafr(options);
        failure = null;
        ChainVerifier verifier;
        // Each source is verified as a one-entry chain on the same context. result keeps the last
        // verifier output and failure keeps the last ProcessException, which is thrown only after
        // every source has been tried.
        foreach (ByteSource3 source in sources)
        {
            candidateChain = new CertificateChain();
            candidateChain.cjwj(source);
            context.bafu((CertificateSet<ByteSource3>) candidateChain);
            verifier = new ChainVerifier();
            try
            {
                result = verifier.etrz(context);
            }
            catch (ProcessException ex)
            {
                failure = new ValidationException(StringTable.cgza(1246116563), ex);
            }
        }

        if (failure != null)
        {
            throw failure;
        }

        return result.cqyc();
    }

    private static void VerifySigner(ProcessedItem item, DocumentModel2 model, SecurityOptions options, DateTime validationTime, ByteSource3 signer, ProcessingState state, ResultFlag flags, IList<ByteSource3> trusted)
    {
        // This is the same dtwt short-circuit as in VerifySignatures, so the state and flags stay
        // untouched.
        if (model.afmk(AnchorInfo.dtwt) != null)
        {
            return;
        }

        StreamSource2 source;
        DateTime now = DateTime.UtcNow;
        // A validation time later than the current UTC clock is rejected. The candidates are then
        // gathered using now, not validationTime.
        if (validationTime.CompareTo(now) > 0)
        {
            throw new Exception(StringTable.cgza(1246120477));
        }

        HashSet<StreamSource2> candidates = ObjectConverter.aamb(item, (object) model, now, options);
        StreamSource2 issuerSource;
        bool verified = false;
        Exception lastError = null;
        ResultFlag itemFlags;
        HashSet<ItemResult> results;
        ItemResult result;
        HashSet<StreamSource2>.Enumerator enumerator = candidates.GetEnumerator();
        // The loop stops as soon as the shared state leaves 11 or flags.dtvk() becomes true, even
        // if an earlier item caused it.
        while (enumerator.MoveNext() &&
               (state.eyyb() == 11 && !flags.dtvk()))
        {
            try
            {
                source = enumerator.Current;
                itemFlags = ValidationHelpers.endj(source, item);
                // Candidates whose flags fail the dtvm test against the shared flags are skipped
                // without recording an error.
                if (!itemFlags.dtvm(flags))
                {
                    continue;
                }

                results = ValidationHelpers.endj(source, (object) model, (ByteSource3) null, (ItemResult) null, options, trusted);
                result = ValidationHelpers.endj(source, results);
                issuerSource = null;
                // The issuer source is looked up only when cqas is enabled; otherwise the later
                // checks receive null.
                if (options.cqas())
                {
                    issuerSource = ValidationHelpers.endj(ObjectConverter.aamb(now, options, source), result);
                }

                // Unless cqat equals 1, a model cvkz earlier than the source's cift fails this
                // candidate.
                if (options.cqat() != 1)
                {
                    if (model.cvkz().CompareTo(source.cift()) < 0)
                    {
                        throw new Exception(StringTable.cgza(1246120433));
                    }
                }

                ValidationHelpers.endk(item, (object) model, source);
                ValidationHelpers.endj(item, (object) model, source);
                ValidationHelpers.endj(issuerSource, source, options);
                ValidationHelpers.endj(validationTime, issuerSource, (object) model, state, options);
                ValidationHelpers.endj(validationTime, source, (object) model, state);
                // A state of 8 after the checks is put back to 11, the value both loops require to
                // continue.
                if (state.eyyb() == 8)
                {
                    state.eyya(11);
                }

                // itemFlags are passed to the shared flags before the candidate counts as
                // verified.
                flags.dtvk(itemFlags);
                verified = true;
            }
            catch (Exception ex)
            {
                lastError = ex;
            }
        }

        // If no candidate passed, the last caught exception is rethrown to the caller, which
        // records it as lastError.
        if (!verified)
        {
            throw lastError;
        }
    }
}
