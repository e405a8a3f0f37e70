/*
 * Mutable options holder with flags, a nullable timestamp, a depth, several sets, an item list,
 * three lists of match enumerators and two acceptor templates. Getters return new collections and
 * setters store new ones, so callers never hold the internal collections. Items are cloned through
 * bqea and templates through Clone in both directions. The enumerator lists copy only references.
 * Overloads are chosen by argument type, and several store into fields other than their name
 * suggests, as noted at each one. Clone4 creates an instance with the same targets and then fills
 * it through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class RenderOptions3
{
    /// <summary>
    /// Holds only non-null entries and is non-empty after a successful
    /// SetConditions(ISet&lt;PackageSource&gt;).
    /// </summary>
    private System.Collections.Generic.HashSet<PackageSource> mTargets;
    /// <summary>
    /// Null means no timestamp is set.
    /// </summary>
    private System.DateTime? mTimestamp;
    /// <summary>
    /// Holds clones made through bqea, never the caller's objects.
    /// </summary>
    private System.Collections.Generic.List<hkv> mItems;
    private System.Collections.Generic.HashSet<string> mNames;
    private bool mAllowOverlap;
    private bool mHidden;
    private bool mLocked;
    /// <summary>
    /// These lists are copied on get and set, but the enumerator objects inside them are shared
    /// with callers.
    /// </summary>
    private System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>> mPdeEntries;
    private System.Collections.Generic.List<IMatchEnumerator<ContentItem2>> mSagEntries;
    private System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>> mQbnEntries;
    /// <summary>
    /// Both templates are stored as clones and handed out as clones.
    /// </summary>
    private IAcceptor2<DocumentSecurity> mPdeTemplate;
    private IAcceptor2<ContentItem2> mSagTemplate;
    private bool mCompact;
    /// <summary>
    /// Filled by SetAliases(ISet&lt;PackageSource&gt;); it is separate from the string alias set.
    /// </summary>
    private System.Collections.Generic.HashSet<PackageSource> mExcludedTargets;
    private System.Collections.Generic.HashSet<string> mAliases;
    private System.Collections.Generic.HashSet<string> mTokens;
    private System.Collections.Generic.HashSet<ISignatureValidator> mConditions;
    private int mDepth;
    private bool mHeaderFixed;
    /// <summary>
    /// Visible and enabled start as true; the other flags start as false and depth starts at 0.
    /// </summary>
    private bool mVisible = true;
    private bool mEnabled = true;

    public RenderOptions3(System.Collections.Generic.ISet<PackageSource> targets)
    {
        // Targets are validated before any other field is created, so a null or all-null set
        // throws from the constructor.
        SetConditions(targets);

        mNames = new System.Collections.Generic.HashSet<string>();
        mItems = new System.Collections.Generic.List<hkv>();
        mPdeEntries = new System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>>();
        mSagEntries = new System.Collections.Generic.List<IMatchEnumerator<ContentItem2>>();
        mQbnEntries = new System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>>();
        mExcludedTargets = new System.Collections.Generic.HashSet<PackageSource>();
        mAliases = new System.Collections.Generic.HashSet<string>();
        mTokens = new System.Collections.Generic.HashSet<string>();
        mConditions = new System.Collections.Generic.HashSet<ISignatureValidator>();
    }

    public virtual bool GetVisible()
    {
        return mVisible;
    }

    public virtual void SetVisible(bool value)
    {
        mVisible = value;
    }

    public virtual bool GetAllowOverlap()
    {
        return mAllowOverlap;
    }

    public virtual void SetAllowOverlap(bool value)
    {
        mAllowOverlap = value;
    }

    public virtual bool GetHidden()
    {
        return mHidden;
    }

    public virtual void SetHidden(bool value)
    {
        mHidden = value;
    }

    public virtual bool GetLocked()
    {
        return mLocked;
    }

    public virtual void SetLocked(bool value)
    {
        mLocked = value;
    }

    public virtual bool GetEnabled()
    {
        return mEnabled;
    }

    public virtual void SetEnabled(bool value)
    {
        mEnabled = value;
    }

    public virtual System.DateTime? GetTimestamp()
    {
        return mTimestamp;
    }

    public virtual void SetTimestamp(System.DateTime? value)
    {
        mTimestamp = value;
    }

    public virtual ISet<PackageSource> GetTargets()
    {
        // The returned set is a new copy; adding to it does not change the options.
        return new HashSet<PackageSource>(mTargets);
    }

    public virtual void SetConditions(ISet<PackageSource> value)
    {
        // A null set throws ArgumentNullException before anything changes.
        if (value == null)
        {
            throw new System.ArgumentNullException(" instructions");
        }

        // The field is replaced before the size check, so on an existing instance a call with only
        // null members leaves the targets empty when the ArgumentException is thrown.
        mTargets = new HashSet<PackageSource>();

        foreach (PackageSource tmp in value)
        {
            if (tmp != null)
            {
                mTargets.Add(tmp);
            }
        }

        // Example: {a, null} stores {a}; {null} filters down to an empty set and throws.
        if (mTargets.Count < 1)
        {
            throw new System.ArgumentException("Must be non-empty", " value");
        }
    }

    public virtual IAcceptor2<DocumentSecurity> GetPdeTemplate()
    {
        // Returns null when no template is set; otherwise a clone, so edits by the caller do not
        // reach the stored template.
        return (IAcceptor2<DocumentSecurity>)mPdeTemplate?.Clone();
    }

    public virtual void SetPdeTemplate(IAcceptor2<DocumentSecurity> value)
    {
        mPdeTemplate = (IAcceptor2<DocumentSecurity>)(value != null ? value.Clone() : null);
    }

    public virtual IAcceptor2<ContentItem2> GetSagTemplate()
    {
        return (IAcceptor2<ContentItem2>)mSagTemplate?.Clone();
    }

    /// <summary>
    /// This overload takes a ContentItem2 acceptor and writes the Sag template; GetSagTemplate
    /// reads it back.
    /// </summary>
    public virtual void SetPdeTemplate(IAcceptor2<ContentItem2> value)
    {
        mSagTemplate = (IAcceptor2<ContentItem2>)(value != null ? value.Clone() : null);
    }

    public virtual ISet<string> GetNames()
    {
        // A null names set is reported as an empty set; otherwise a copy is returned.
        if (mNames == null)
        {
            return new HashSet<string>();
        }

        return new HashSet<string>(mNames);
    }

    /// <summary>
    /// This string overload fills the names set, not the targets. Null input clears it, null
    /// members are skipped, and unlike the PackageSource overload it never throws for an empty
    /// result.
    /// </summary>
    public virtual void SetConditions(ISet<string> value)
    {
        mNames = new HashSet<string>();

        if (value != null)
        {
            foreach (string tmp in value)
            {
                if (tmp != null)
                {
                    mNames.Add(tmp);
                }
            }
        }
    }

    public virtual void SetItems(System.Collections.Generic.IList<hkv> value)
    {
        mItems = new System.Collections.Generic.List<hkv>();

        if (value != null)
        {
            // Each element is cloned through bqea on the way in; unlike AddItem, null elements are
            // not filtered out here.
            foreach (hkv tmp in value)
            {
                mItems.Add((hkv)(tmp.bqea()));
            }
        }
    }

    public virtual IList<hkv> GetItems()
    {
        System.Collections.Generic.List<hkv> res = new System.Collections.Generic.List<hkv>(mItems.Count);
        foreach (hkv x in mItems)
        {
            // Items are cloned again on the way out, so the stored clones are never exposed.
            res.Add((hkv)(x.bqea()));
        }

        return res;
    }

    public virtual void AddItem(hkv value)
    {
        if (value != null)
        {
            mItems.Add((hkv)(value.bqea()));
        }
    }

    public virtual System.Object Clone4()
    {
        // The new instance gets a copy of the targets first, so the constructor's non-empty check
        // passes; the result is always a RenderOptions3 whatever the runtime type of this.
        RenderOptions3 so = new RenderOptions3(GetTargets());

        so.CopyFrom(this);

        return so;
    }

    protected virtual void CopyFrom(RenderOptions3 original)
    {
        // Most values pass through the original's getters and this instance's setters, so items
        // and templates are cloned twice, once by the getter and once by the setter.
        SetTimestamp(original.GetTimestamp());
        SetItems(original.GetItems());
        SetHidden(original.GetHidden());
        SetAllowOverlap(original.GetAllowOverlap());
        SetLocked(original.GetLocked());
        SetVisible(original.GetVisible());
        // GetNames returns a set of strings, so this resolves to the overload that fills the names
        // set.
        SetConditions(original.GetNames());
        SetEnabled(original.GetEnabled());
        // The original's targets have already been filtered, so re-setting them cannot throw.
        SetConditions(original.GetTargets());

        // The three enumerator lists are read straight from the original's fields; the lists are
        // new but the enumerators are shared.
        mPdeEntries = new System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>>(original.mPdeEntries);
        mSagEntries = new System.Collections.Generic.List<IMatchEnumerator<ContentItem2>>(original.mSagEntries);
        mQbnEntries = new System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>>(original.mQbnEntries);

        SetPdeTemplate(original.GetPdeTemplate());
        // GetSagTemplate returns a ContentItem2 acceptor, so this call stores into the Sag
        // template.
        SetPdeTemplate(original.GetSagTemplate());

        mDepth = original.mDepth;
        mHeaderFixed = original.mHeaderFixed;
        mCompact = original.mCompact;

        // The remaining sets are copied directly from fields, bypassing the setters.
        mExcludedTargets = new HashSet<PackageSource>(original.mExcludedTargets);
        mTokens = new HashSet<string>(original.mTokens);
        mAliases = new HashSet<string>(original.mAliases);
        mConditions = new HashSet<ISignatureValidator>(original.mConditions);
    }

    public virtual bool GetHeaderFixed()
    {
        return mHeaderFixed;
    }

    public virtual void SetHeaderFixed(bool value)
    {
        mHeaderFixed = value;
    }

    public virtual int GetDepth()
    {
        return mDepth;
    }

    public virtual void SetDepth(int value)
    {
        mDepth = value;
    }

    public virtual System.Collections.Generic.IList<IMatchEnumerator<DocumentSecurity>> GetPdeEntries()
    {
        // Copies the list, not the enumerators in it.
        return new System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>>(mPdeEntries);
    }

    public virtual System.Collections.Generic.IList<IMatchEnumerator<ContentItem2>> GetSagEntries()
    {
        return new System.Collections.Generic.List<IMatchEnumerator<ContentItem2>>(mSagEntries);
    }

    public virtual System.Collections.Generic.IList<IMatchEnumerator<CertificateInfo>> GetQbnEntries()
    {
        return new System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>>(mQbnEntries);
    }

    /// <summary>
    /// The SetItems overloads are picked by element type: DocumentSecurity goes through
    /// ResetPdeEntries, ContentItem2 goes to the Sag list and CertificateInfo goes to the Qbn list.
    /// </summary>
    public virtual void SetItems(System.Collections.Generic.IList<IMatchEnumerator<DocumentSecurity>> value)
    {
        ResetPdeEntries(value);
    }

    public virtual void ResetPdeEntries(System.Collections.Generic.IList<IMatchEnumerator<DocumentSecurity>> value)
    {
        // Null clears the list; otherwise a copy is kept, so later changes to the caller's list do
        // not show here.
        if (value == null)
        {
            mPdeEntries = new System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>>();

            return;
        }

        mPdeEntries = new System.Collections.Generic.List<IMatchEnumerator<DocumentSecurity>>(value);
    }

    public virtual void SetItems(System.Collections.Generic.IList<IMatchEnumerator<ContentItem2>> value)
    {
        if (value == null)
        {
            mSagEntries = new System.Collections.Generic.List<IMatchEnumerator<ContentItem2>>();

            return;
        }

        mSagEntries = new System.Collections.Generic.List<IMatchEnumerator<ContentItem2>>(value);
    }

    public virtual void SetItems(System.Collections.Generic.IList<IMatchEnumerator<CertificateInfo>> value)
    {
        if (value == null)
        {
            mQbnEntries = new System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>>();

            return;
        }

        mQbnEntries = new System.Collections.Generic.List<IMatchEnumerator<CertificateInfo>>(value);
    }

    /// <summary>
    /// The AddPdeEntry overloads route by element type into the Pde, Sag and Qbn lists; null is
    /// ignored and duplicates are kept.
    /// </summary>
    public virtual void AddPdeEntry(IMatchEnumerator<DocumentSecurity> callback)
    {
        if (callback != null)
        {
            mPdeEntries.Add(callback);
        }
    }

    public virtual void AddPdeEntry(IMatchEnumerator<ContentItem2> callback)
    {
        if (callback != null)
        {
            mSagEntries.Add(callback);
        }
    }

    public virtual void AddPdeEntry(IMatchEnumerator<CertificateInfo> callback)
    {
        if (callback != null)
        {
            mQbnEntries.Add(callback);
        }
    }

    public virtual bool GetCompact()
    {
        return mCompact;
    }

    public virtual void SetCompact(bool value)
    {
        mCompact = value;
    }

    public virtual ISet<PackageSource> GetExcludedTargets()
    {
        return new HashSet<PackageSource>(mExcludedTargets);
    }

    /// <summary>
    /// This overload fills the excluded-targets set, not the aliases. Null clears it, and unlike
    /// the targets, an empty set or a null member is accepted.
    /// </summary>
    public virtual void SetAliases(ISet<PackageSource> value)
    {
        if (value == null)
        {
            mExcludedTargets = new HashSet<PackageSource>();
            return;
        }

        mExcludedTargets = new HashSet<PackageSource>(value);
    }

    public virtual ISet<string> GetAliases()
    {
        return new HashSet<string>(mAliases);
    }

    /// <summary>
    /// The string overload fills the alias set; null clears it.
    /// </summary>
    public virtual void SetAliases(ISet<string> value)
    {
        if (value == null)
        {
            mAliases = new HashSet<string>();
            return;
        }

        mAliases = new HashSet<string>(value);
    }

    public virtual ISet<string> GetTokens()
    {
        return new HashSet<string>(mTokens);
    }

    public virtual void SetTokens(ISet<string> value)
    {
        if (value == null)
        {
            mTokens = new HashSet<string>();
            return;
        }

        mTokens = new HashSet<string>(value);
    }

    public virtual ISet<ISignatureValidator> GetConditions()
    {
        return new HashSet<ISignatureValidator>(mConditions);
    }

    /// <summary>
    /// The ISignatureValidator overload fills the conditions set; null clears it.
    /// </summary>
    public virtual void SetConditions(ISet<ISignatureValidator> value)
    {
        if (value == null)
        {
            mConditions = new HashSet<ISignatureValidator>();
            return;
        }

        mConditions = new HashSet<ISignatureValidator>(value);
    }
}
