using System;

/// <summary>
/// Internal use only.
/// </summary>
internal struct ResolutionCondition2 : INamedEquatable, INamed, System.IEquatable<INamed>, System.IEquatable<ResolutionCondition2>
{
    
    /// <summary>
    /// Kind 0 is exact, 1 is minimum and 2 is maximum; only the three factory methods set it.
    /// </summary>
    private ResolutionCondition2(byte kind, ResolutionValue value) {
      this.kind = kind;
      this.value = value;
    }

    
    /// <summary> Gets a value indicating whether this is a minimum resolution.</summary>
    public bool IsMinResolution() {
      return this.kind == 1;
    }

    
    /// <summary> Gets a value indicating whether this is a maximum resolution.</summary>
    public bool IsHidden() {
      return this.kind == 2;
    }

    
    /// <summary>
    /// Any kind other than 1 or 2 is written as plain "resolution".
    /// </summary>
    private string GetFeatureName() {
      if (this.kind == 1) {
        return "min-resolution";
      }

      if (this.kind == 2) {
        return "max-resolution";
      }

      return "resolution";
    }

    
    /// <summary> Gets the value.</summary>
    public string ShortName() {
      return this.value.ToString();
    }

    
    /// <summary> Gets the feature name followed by the value.</summary>
    public string FullName() {
      // A CreateMin condition gives "min-resolution: " followed by the value's text.
      return this.GetFeatureName() + ": " + this.ShortName();
    }

    
    /// <summary> <p>Indicates whether some other object is "equal to" this one.</p></summary>
    /// <param name="other">The reference object with which to compare.</param>
    /// <returns>     <c>true</c> if this object is the same as the other argument; otherwise, <c>false</c>.</returns>
    public bool Equals(INamed other) {
      // Only a boxed ResolutionCondition2 can compare equal; other INamed types always give false.
      if (other is ResolutionCondition2) {
        return this.Equals((ResolutionCondition2) other);
      }
      return false;
    }

    
    /// <summary> <p>Indicates whether some other object is "equal to" this one.</p></summary>
    /// <param name="other">The <see cref="ResolutionCondition2" />.</param>
    /// <returns><c>true</c> if [is equal to] [the specified other].</returns>
    public bool Equals(ResolutionCondition2 other) {
      // Kind and value must both match, so a minimum and a maximum with the same value are not
      // equal.
      return this.kind == other.kind && this.value == other.value;
    }

    
    public override bool Equals(object obj) {
      if (obj != null && obj is ResolutionCondition2) {
        return this.Equals((ResolutionCondition2) obj);
      }
      return false;
    }

    
    /// <summary> Returns a hash code for this instance.</summary>
    public override int GetHashCode() {
      ResolutionValue value = this.value;
      // Uses the same two fields as Equals, so equal conditions always get equal hash codes.
      int num = value.GetHashCode() * 397;
      byte b = this.kind;
      return num ^ b.GetHashCode();
    }

    
    /// <summary> Exact resolution for the value specified.</summary>
    /// <param name="value">The <see cref="ResolutionValue" />.</param>
    public static ResolutionCondition2 CreateNone(ResolutionValue value) {
      return new ResolutionCondition2(0, value);
    }

    
    /// <summary> Minimum resolution for the value specified.</summary>
    /// <param name="value">The <see cref="ResolutionValue" />.</param>
    public static ResolutionCondition2 CreateMin(ResolutionValue value) {
      return new ResolutionCondition2(1, value);
    }

    
    /// <summary> <p>Maximum resolution for the value specified.</p></summary>
    /// <param name="value">The <see cref="ResolutionValue" />.</param>
    public static ResolutionCondition2 CreateMax(ResolutionValue value) {
      return new ResolutionCondition2(2, value);
    }

    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly byte kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ResolutionValue value;
}
