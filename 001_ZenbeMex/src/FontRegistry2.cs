/// <summary>
/// Loads embedded font resources into a private font collection on first use and finds font
/// families there by name. GetFontFamily loads the owning resource of the run's font when the set
/// of seen resources accepts it, then searches the collection. A file resource is added by path,
/// and a byte resource is pinned and added from memory. Disposing the instance releases the
/// collection and every pinned buffer.
/// </summary>
internal sealed class FontRegistry2 : System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Drawing.Text.PrivateFontCollection fontCollection;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly UniqueSet<IEmbeddedResource> loadedResources = new UniqueSet<IEmbeddedResource>();

    private readonly System.Collections.Generic.List<System.Runtime.InteropServices.GCHandle> pinnedHandles = new System.Collections.Generic.List<System.Runtime.InteropServices.GCHandle>();

    internal FontRegistry2() {
        this.fontCollection = new System.Drawing.Text.PrivateFontCollection();
    }

    public void Dispose() {
        if (this.fontCollection != null) {
            this.fontCollection.Dispose();
            this.fontCollection = null;
        }
        foreach (System.Runtime.InteropServices.GCHandle gcHandle in this.pinnedHandles)
            gcHandle.Free();
        // Clearing the list stops a second Dispose from freeing the same handles again, which
        // would throw.
        this.pinnedHandles.Clear();
    }

    internal System.Drawing.FontFamily GetFontFamily(FontRun d) {
        // Loading happens only when Add returns true, and the family lookup runs in both cases.
        if (this.loadedResources.Add(d.GetFont().GetOwnerNode()))
            this.LoadResource(d.GetFont().GetOwnerNode());
        return this.FindFamily(d.GetFont());
    }

    private void LoadResource(IEmbeddedResource d) {
        FileDataSource fileSource = d as FileDataSource;
        if (fileSource != null) {
            this.fontCollection.AddFontFile(fileSource.GetName());
            return;
        }
        // A resource of any other type adds nothing, so its lookup returns null unless another
        // resource supplied a family with a matching name.
        ByteSource3 byteSource = d as ByteSource3;
        if (byteSource != null)
            this.LoadMemoryFont(byteSource);
    }

    private void LoadMemoryFont(ByteSource3 d) {
        byte[] array = d.GetBytes();
        // Pinning stops the array moving while the collection reads its address; the handle is
        // freed in Dispose, after the collection.
        System.Runtime.InteropServices.GCHandle gcHandle = System.Runtime.InteropServices.GCHandle.Alloc(array, System.Runtime.InteropServices.GCHandleType.Pinned);
        this.pinnedHandles.Add(gcHandle);
        this.fontCollection.AddMemoryFont(gcHandle.AddrOfPinnedObject(), array.Length);
    }

    private System.Drawing.FontFamily FindFamily(TextRunProperties d) {
        // The name to match is the title, plus the source's style name when a source exists. The
        // name is escaped before comparison.
        string text = d.GetTitle();
        if (d.GetSource() != null)
            text = FormatHelpers.AppendIfPresent(text, d.GetSource().GetStyleName());
        text = CharEscaper.Escape(text);
        // The first family whose neutral-language name matches is returned. This is a linear scan
        // over every family loaded so far.
        foreach (System.Drawing.FontFamily fontFamily in this.fontCollection.Families) {
            if (StringHelper.AreEqual(fontFamily.GetName(FontFactory.NeutralLanguage), text))
                return fontFamily;
        }
        return null;
    }
}
