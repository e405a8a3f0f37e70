/*
 * Declares an empty labeled class with only a default constructor.
 */
using System.Windows.Forms;
using SelneNo;

[LabelAttribute]
internal sealed class PlaceholderHandler3 {
  public PlaceholderHandler3() {
  }
}
