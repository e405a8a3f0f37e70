/*
 * Reports a trackable flag and an integer count marked DisplayName.
 */
using ZenbeMex.XAttr;

#nullable disable
internal interface IValidatable
{
  bool IsTrackable();

  [DisplayName]
  int Count();
}
