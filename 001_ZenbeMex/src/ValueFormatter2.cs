/*
 * Carries reading settings (culture, processing kind, policy, mode, pattern, enabled flag) plus an
 * observer and an entry list, and applies them while reading an object from a StateStore.
 * CreateFrom copies settings from an OptionsSource2 onto a fresh instance. ReadValueCore saves the
 * store's five current settings, writes this instance's values into the store, reads through an
 * XmlDocumentReader built on this instance, then restores the saved values in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class ValueFormatter2 {
    /// <summary>
    /// Null until GetEntries first runs, which creates it on demand.
    /// </summary>
    internal List<ListItemEntry> entries;
    private int mode;
    private IEventRelay observer;
    private ProcessingKind kind = ProcessingKind.Default;
    private PolicyKind policy = PolicyKind.Default;
    /// <summary>
    /// Defaults kept when no options are applied: invariant culture, enabled, and a StringTable
    /// pattern.
    /// </summary>
    private CultureInfo culture = CultureHelper.invariantCulture;
    private bool enabled = true;
    private string pattern = StringTable.cgza(1247191448);

    public ValueFormatter2() {}

    public IEventRelay GetObserver() {
        return observer;
    }

    public void SetObserver(IEventRelay value) {
        observer = value;
    }

    public List<ListItemEntry> GetEntries() {
        if (entries == null) entries = new List<ListItemEntry>();

        return entries;
    }

    public ProcessingKind GetKind() {
        return kind;
    }

    public void SetKind(ProcessingKind value) {
        kind = value;
    }

    public PolicyKind GetPolicy() {
        return policy;
    }

    public void SetPolicy(PolicyKind value) {
        policy = value;
    }

    public string GetPattern() {
        return pattern;
    }

    public void SetPattern(string value) {
        pattern = value;
    }

    public CultureInfo GetCulture() {
        return culture;
    }

    public void SetCulture(CultureInfo value) {
        culture = value;
    }

    public int GetMode() {
        return mode;
    }

    public void SetMode(int value) {
        mode = value;
    }

    public bool IsEnabled() {
        return enabled;
    }

    public void SetEnabled(bool value) {
        enabled = value;
    }

    public static ValueFormatter2 Create() {
        return new ValueFormatter2();
    }

    public static ValueFormatter2 CreateFrom(OptionsSource2 options, ListItemEntry entry) {
        ValueFormatter2 context = Create();
        if (options != null) ApplyOptions(context, options, entry);

        return context;
    }

    private static void ApplyOptions(ValueFormatter2 formatter, OptionsSource2 options, ListItemEntry entry) {
        // The entry goes to the front of the list.
        if (entry != null) formatter.GetEntries().Insert(0, entry);
        // Enabled, kind, policy, pattern and mode are always taken from the options, even a null
        // pattern; observer and culture are replaced only when the options supply non-null values.
        formatter.enabled = options.djya;

        if (options.djye() != null) formatter.SetObserver(options.djye());

        formatter.kind = options.djxx;
        formatter.policy = options.djxy;
        formatter.pattern = options.djyc;
        if (options.djxz != null) formatter.culture = options.djxz;
        formatter.mode = options.djyb;
    }

    public object ReadValue(StateStore store, Type type) {
        return ReadValueCore(store, type);
    }

    internal object ReadValueCore(StateStore store, Type type) {
        // The store is checked before any of its settings change.
        ArgumentGuard.byjl(store, StringTable.cgza(1247191049));

        SaveAndApplyState(store, out CultureInfo previousCulture, out ProcessingKind consumingScope, out PolicyKind outputScope, out int passNumber, out string layoutName);

        object result;
        try {
            XmlDocumentReader layoutSerializer = new XmlDocumentReader(this);
            result = layoutSerializer.ReadObject(store, type, IsEnabled());
        } finally {
            // Restoring in finally returns the store to its earlier settings even when ReadObject
            // throws.
            RestoreState(store, previousCulture, consumingScope, outputScope, passNumber, layoutName);
        }

        return result;
    }

    private void SaveAndApplyState(StateStore store, out CultureInfo previousCulture, out ProcessingKind previousKind, out PolicyKind previousPolicy, out int previousMode, out string previousPattern) {
        // Each setting is read before aquo overwrites it, so RestoreState can put back exactly
        // what the store held.
        previousCulture = store.aquz();
        store.aquo(culture);

        previousKind = store.aqur();
        store.aquo(kind);

        previousPolicy = store.aqus();
        store.aquo(policy);

        previousMode = store.aquu();
        store.aquo(mode);

        previousPattern = store.aqut();
        store.aquo(pattern);
    }

    private static void RestoreState(StateStore store, CultureInfo previousCulture, ProcessingKind previousKind, PolicyKind previousPolicy, int previousMode, string previousPattern) {
        store.aquo(previousCulture);
        store.aquo(previousKind);
        store.aquo(previousPolicy);
        store.aquo(previousMode);
        store.aquo(previousPattern);
    }

    internal void NotifyObserver(ChangeArgs args) {
        // Does nothing when no observer is set; the relay gets this formatter as sender.
        if (this.GetObserver() != null) this.GetObserver().Relay(this, args);
    }
}
