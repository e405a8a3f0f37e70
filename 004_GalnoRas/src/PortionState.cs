using Aspose.Slides;

/// <summary> <p>Stores <see cref="Portion" /> objects together with a changed flag.</p>
/// <hr />   </summary>
internal sealed class PortionState
{
    
    /// <summary>
    /// Initializes a new instance of the <see cref="PortionState" /> class.</summary>
    public PortionState() {
      this.SetPortions(new System.Collections.Generic.List<Portion>());
      this.SetDirty(false);
    }

    
    /// <returns>the portions.</returns>
    public System.Collections.Generic.List<Portion> GetPortions() {
      // Returns the live list; edits made through it do not set the changed flag.
      return this.portions;
    }

    
    /// <summary>
    /// Replacing the list leaves the flag untouched, so callers must mark changes themselves.
    /// </summary>
    public void SetPortions(System.Collections.Generic.List<Portion> value) {
      this.portions = value;
    }

    
    /// <returns>the changed flag.</returns>
    public bool IsDirty() {
      return this.dirty;
    }

    
    public void SetDirty(bool value) {
      this.dirty = value;
    }

    private System.Collections.Generic.List<Portion> portions;
    private bool dirty;
}
