/*
 * Searches depth-first for a chain of content items that reaches a target, starting from each
 * candidate that the options' acceptor matches among the options' entries, and turns the first
 * chain found into a SigningResult. Resolve gathers distinct candidates and tries them in order
 * over one shared path list. TryResolve pushes each item onto that list and pops it again when
 * nothing below it succeeds. Failures inside a step are kept in lastError rather than thrown, and
 * Resolve reports the latest one only when no candidate succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

internal sealed class DependencyResolver
{
    /// <summary>
    /// Latest exception caught by TryResolve. It is only ever overwritten, never cleared, and
    /// Resolve reads it after every candidate has failed.
    /// </summary>
    private Exception lastError;

    public DependencyResolver()
    {
    }

    public SigningResult Resolve(ExtractionOptions in_options)
    {
        IAcceptor2<ContentItem2> acceptor = in_options.GetSagTemplate();
        // A set, so a candidate matched more than once is tried only once.
        HashSet<ContentItem2> candidates = new HashSet<ContentItem2>();
        try
        {
            EnumerableHelpers2.AddAllMatches(candidates, acceptor, in_options.GetSagEntries());
        }
        catch (Exception ex)
        {
            throw new VerificationException(StringTable2.Lookup(-2077799349), ex);
        }
        if (candidates.Count < 1)
        {
            throw new VerificationException(StringTable2.Lookup(-2077799325));
        }
        SigningResult result = null;
        // Shared by all candidates. After a success it still holds the chain from the candidate
        // down to the matched item.
        List<ContentItem2> path = new List<ContentItem2>();
        foreach (ContentItem2 candidate in candidates)
        {
            result = TryResolve(candidate, in_options, path);
            if (result != null)
            {
                break;
            }
        }
        if (result == null && lastError != null)
        {
            throw new VerificationException(lastError.Message, lastError.InnerException);
        }
        if (result == null && lastError == null)
        {
            throw new VerificationException(StringTable2.Lookup(-2077800261));
        }
        return result;
    }

    protected SigningResult TryResolve(ContentItem2 in_item, ExtractionOptions in_options, IList<ContentItem2> in_path)
    {
        // An item already on the path would form a cycle, so that branch is dropped without
        // recording an error.
        if (in_path.Contains(in_item))
        {
            return null;
        }
        if (in_options.GetExcludedNodes().Contains(in_item))
        {
            return null;
        }
        // -1 means no depth limit. With a limit of 2, a path of 3 items passes because 2 > 2 is
        // false, and a path of 4 is cut off.
        if (in_options.GetMaxDepth() != -1 && in_path.Count - 1 > in_options.GetMaxDepth())
        {
            return null;
        }
        in_path.Add(in_item);
        SigningResult result = null;
        PlanBuilder builder = new PlanBuilder();
        try
        {
            if (SignatureHelper.dxcg(in_item, in_options.GetTargets()))
            {
                SignatureSet signatureSet;
                try
                {
                    signatureSet = new SignatureSet(in_path);
                }
                catch (Exception innerException2)
                {
                    throw new Exception(StringTable2.Lookup(-2077799244), innerException2);
                }
                ExecutionPlan plan;
                try
                {
                    plan = builder.BuildPlan(signatureSet, in_options);
                }
                catch (Exception innerException3)
                {
                    throw new Exception(StringTable2.Lookup(-2077800237), innerException3);
                }
                // Returning here skips the removal below, so the matched item and every item above
                // it stay on the path.
                return new SigningResult(signatureSet, plan.adrr(), plan.adrq(), plan.adrs());
            }
            try
            {
                SignatureHelper.dxcf(in_item, (RenderOptions3)in_options);
            }
            catch (ProcessingException2 innerException4)
            {
                throw new Exception(StringTable2.Lookup(-2077799197), innerException4);
            }
            ISet<ContentItem2> children;
            try
            {
                children = SignatureHelper.dxcf(in_item, in_options);
            }
            catch (Exception innerException)
            {
                throw new Exception(StringTable2.Lookup(-2077799592), innerException);
            }
            if (children.Count < 1)
            {
                throw new Exception(StringTable2.Lookup(-2077799532));
            }
            foreach (ContentItem2 child in children)
            {
                result = TryResolve(child, in_options, in_path);
                if (result != null)
                {
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            // Errors from this item, including an empty child set, end only this branch, and the
            // caller moves on to the next sibling.
            lastError = ex;
        }
        if (result == null)
        {
            in_path.Remove(in_item);
        }
        return result;
    }
}
