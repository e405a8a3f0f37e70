/*
 * Offers two shared instances for the values 0 and 1. FromValue returns them and rejects any other
 * value with an ArgumentException.
 */
using System;

internal sealed partial class ToggleOption2 : OctetStringWrapper {
 public static readonly ToggleOption2 Off = new ToggleOption2(0);
 public static readonly ToggleOption2 On = new ToggleOption2(1);
 public static ToggleOption2 FromValue(int value) {
  if (value == 0) {
   return Off;
  }
  if (value == 1) {
   return On;
  }
  throw new ArgumentException("unknown value: " + value, "value");
 }
}
