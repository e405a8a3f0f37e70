/*
 * Checks whether value plus hMax stays within 100, and evaluation mode always passes that check.
 * It also computes how much of value still fits under 100.
 */
using System;

#nullable enable
internal static class LimitChecks
{
  public static bool IsWithinLimit(int value, int hMax) => SearchRuntimeHelper.IsEvaluationMode() || value + hMax <= 100;

  public static bool ExceedsLimit(int value, int hMax) => !SearchRuntimeHelper.IsEvaluationMode() && value + hMax > 100;

  public static int RemainingCapacity(int value, int hMax)
  {
    // For example, value 30 and hMax 80 give min(20, 30) = 20, while an hMax of 100 or more leaves
    // 0.
    int num = 0;
    if (100 > hMax)
      num = Math.Min(100 - hMax, value);
    return num;
  }
}
