/*
 * Holds three option objects and a frozen flag that is fixed at construction. The first two
 * options are created on first read, so their getters never return null, while the third may be
 * null. Equals and GetHashCode read through those getters, so comparing or hashing an instance
 * fills in the first two options. Copy starts from a memberwise clone and then replaces each
 * non-null option and the property collection with the result of its Clone call.
 */
using ZenbeMex.XAttr;

internal sealed class LayoutOptions3 : PropertyHolderBase
{
  [XArray]
  private AngleData firstOptions;
  [XArray]
  private CompositeKey5 secondOptions;
  private TripleKey2 thirdOptions;
  /// <summary>
  /// Set only by a constructor; the parameterless constructor passes false.
  /// </summary>
  private readonly bool frozen;

  internal LayoutOptions3()
    : this(false)
  {
  }

  internal LayoutOptions3(bool frozen) => this.frozen = frozen;

  public override bool Equals(object obj)
  {
    // Reference equality returns early, before the guard and the cast.
    if (obj == (object) this)
      return true;
    if (!ArgumentGuard.AreEquivalent(this, obj))
      return false;
    LayoutOptions3 other = (LayoutOptions3) obj;
    // The getters create default first and second options on both instances if they are missing;
    // the third is compared with object.Equals, which accepts nulls.
    return other.IsFrozen() == this.IsFrozen() && object.Equals((object) other.FirstOptions(), (object) this.FirstOptions()) && object.Equals((object) other.SecondOptions(), (object) this.SecondOptions()) && object.Equals((object) other.ThirdOptions(), (object) this.ThirdOptions());
  }

  public override int GetHashCode()
  {
    // FirstOptions and SecondOptions never return null, but ThirdOptions can, which is why only
    // the third is null-checked below.
    int hashCode = 0 ^ this.FirstOptions().GetHashCode();
    int num = hashCode ^ this.SecondOptions().GetHashCode();
    if (this.ThirdOptions() != null)
      num ^= this.ThirdOptions().GetHashCode();
    return num ^ this.IsFrozen().GetHashCode();
  }

  internal LayoutOptions3 Copy()
  {
    // MemberwiseClone copies the frozen flag and shares every reference; the steps below replace
    // the shared ones.
    LayoutOptions3 copy = (LayoutOptions3) this.MemberwiseClone();
    if (this.firstOptions != null)
      copy.firstOptions = this.firstOptions.Clone();
    if (this.secondOptions != null)
      copy.secondOptions = this.secondOptions.Clone();
    if (this.thirdOptions != null)
      copy.thirdOptions = this.thirdOptions.Clone();
    copy.TabStops = this.CloneProperties();
    return copy;
  }

  [DisplayName]
  internal AngleData FirstOptions()
  {
    // A null value, from a fresh instance or from SetFirstOptions(null), is replaced by a new
    // default here.
    if (this.firstOptions == null)
      this.firstOptions = new AngleData();
    return this.firstOptions;
  }

  internal void SetFirstOptions(AngleData value) => this.firstOptions = value;

  [DisplayName]
  internal CompositeKey5 SecondOptions()
  {
    if (this.secondOptions == null)
      this.secondOptions = new CompositeKey5();
    return this.secondOptions;
  }

  internal void SetSecondOptions(CompositeKey5 value) => this.secondOptions = value;

  /// <summary>
  /// Unlike the other two getters, this one has no default and can return null.
  /// </summary>
  internal TripleKey2 ThirdOptions() => this.thirdOptions;

  internal void SetThirdOptions(TripleKey2 value) => this.thirdOptions = value;

  internal bool IsFrozen() => this.frozen;
}
