/*
 * A layout element that adds a width, a height and an AngleValue box to its base. Equals first
 * requires base equality, then compares the box with object.Equals and each double with
 * MathUtil.adye. GetHashCode XORs the base hash with the hashes of all three values.
 */
using System.Runtime.CompilerServices;

internal sealed class PositionedItem : LayoutElement {
 private double width;
 private double height;
 /// <summary>
 /// The box starts as a new instance rather than null, so Box().GetHashCode() has an object to call
 /// unless SetBox is given null.
 /// </summary>
 private AngleValue box = new AngleValue();

 public PositionedItem():base() {
 }
 

 [SpecialName]
 internal override NodeKind6 Kind() {
  return NodeKind6.dzr;
 }

 public override bool Equals(object obj) {
  if (!base.Equals(obj)) {
   return false;
  }
  // The cast runs only after base.Equals has returned true for obj.
  PositionedItem other = (PositionedItem) obj;
  return (object.Equals(other.Box(), this.Box()) && MathUtil.adye(other.Width(), this.Width())) && MathUtil.adye(other.Height(), this.Height());
 }

 public override int GetHashCode() {
  return (((base.GetHashCode() ^ this.Box().GetHashCode()) ^ this.Width().GetHashCode()) ^ this.Height().GetHashCode());
 }

 internal AngleValue Box() {
  return this.box;
 }

 internal void SetBox(AngleValue value) {
  this.box = value;
 }

 internal double Width() {
  return this.width;
 }

 internal void SetWidth(double value) {
  this.width = value;
 }

 internal double Height() {
  return this.height;
 }

 internal void SetHeight(double value) {
  this.height = value;
 }
}
