using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
///     Maps the disabled and enabled states to their names.
/// </summary>
internal sealed class ToggleOption : EnumValueInterpreter3<int>
{
  #region Constants

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private static readonly Dictionary<int, string> Values = new Dictionary<int, string>() { { 0, "Disable" }, { 1, "Enable" } };

  #endregion
}
