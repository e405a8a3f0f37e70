using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using System;
using System.Linq;
/// <summary>
/// Value descriptor for the CSS margin-right property. Equals, == and != all go through
/// ValueDescriptorBase.AreEqual, so the three always agree on whether two values are equal.
/// </summary>
internal sealed class MarginRightValue:ValueDescriptorBase,System.IEquatable<MarginRightValue>
{/// <summary>
                    /// Gets the name of the CSS attribute.
                    /// </summary>
                    /// <value>The name of the CSS attribute.</value>
                    public const string Name = "margin-right";
                    /// <summary>
                    /// The public constructor leaves the kind to the base default. The private
                    /// constructors take either a byte code or a NonFullWidth, so callers get other
                    /// values only from the shared fields, FromCode or FromKind.
                    /// </summary>
                    public MarginRightValue():base(){}private MarginRightValue(byte a):base(a){}private MarginRightValue(NonFullWidth a):base(a){}
                    
                    /// <summary>
                    /// Auto, Length, Percent and Unset are told apart only by the byte codes 0, 1,
                    /// 2 and 3 given to the base. Changing a code changes which values compare
                    /// equal.
                    /// </summary>
                    public static readonly MarginRightValue Auto = new MarginRightValue(0);
                    
                    /// <summary>
                    /// Inherit is built from NonFullWidth.FullWidth through the other private
                    /// constructor, not from a byte code.
                    /// </summary>
                    public static readonly MarginRightValue Inherit = new MarginRightValue(NonFullWidth.FullWidth);
                    
                    public static readonly MarginRightValue Length = new MarginRightValue(1);
                    
                    public static readonly MarginRightValue Percent = new MarginRightValue(2);
                    
                    public static readonly MarginRightValue Unset = new MarginRightValue(3);
                    
                    public override string GetTypeCode()
                    {
                        return StringTable.Lookup(678575999);
                    }
                    
                    /// <summary>
                    /// Determines whether the specified <see cref="MarginRightValue"/> is equal to this instance.
                    /// </summary>
                    /// <param name="margin">The margin to compare.</param>
                    /// <returns>
                    ///   <c>true</c> if the specified <see cref="MarginRightValue"/> is equal to this instance; otherwise, <c>false</c>.
                    /// </returns>
                    public bool Equals(MarginRightValue margin)
                    {
                        return ValueDescriptorBase.AreEqual(this, margin);
                    }
                    
                    /// <summary>
                    /// Determines whether the specified object is equal to this instance.
                    /// </summary>
                    /// <param name="a">The object to compare.</param>
                    /// <returns>
                    ///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
                    /// </returns>
                    public override bool Equals(object a)
                    {
                        return ValueDescriptorBase.AreEqual(this, a);
                    }
                    
                    /// <summary>
                    /// Serves as a hash function for a particular type.
                    /// </summary>
                    /// <returns>
                    /// A hash code for the current <see cref="T:System.Object"/>.
                    /// </returns>
                    public override int GetHashCode()
                    {
                        // Scaling the base hash keeps equal values hashing equal as long as the
                        // base hash follows AreEqual. In an unchecked context the product wraps on
                        // overflow; for example, a base hash of 10 gives 6660.
                        return 666 * base.GetHashCode();
                    }
                    
                    /// <summary>
                    /// Determines whether the specified objects are equal.
                    /// </summary>
                    /// <param name="a">The first object to compare.</param>
                    /// <param name="x">The second object to compare.</param>
                    /// <returns>
                    /// true if <paramref name="a"/> is equal to <paramref name="x" />; otherwise, false.
                    /// </returns>
                    public static bool operator ==(MarginRightValue a, MarginRightValue x)
                    {
                        // The static helper gets both operands as they are, so a null on either
                        // side is never dereferenced here.
                        return ValueDescriptorBase.AreEqual(a, x);
                    }
                    
                    /// <summary>
                    /// Determines whether the specified objects are not equal.
                    /// </summary>
                    /// <param name="a">The first object to compare.</param>
                    /// <param name="x">The second object to compare.</param>
                    /// <returns>
                    /// true if <paramref name="a"/> is not equal to <paramref name="x" />; otherwise, false.
                    /// </returns>
                    public static bool operator !=(MarginRightValue a, MarginRightValue x)
                    {
                        return !ValueDescriptorBase.AreEqual(a, x);
                    }
                    
                    /// <summary>
                    /// Each call makes a new instance from the length. Compare the results with ==
                    /// or Equals, not by reference.
                    /// </summary>
                    public static MarginRightValue FromCode(CssLength2 a)
                    {
                        return new MarginRightValue(NonFullWidth.FromLength(a));
                    }
                    public static MarginRightValue FromKind(NonFullWidth a)
                    {
                        return new MarginRightValue(a);
                    }
                }
