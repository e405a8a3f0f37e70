/*
 * Exposes a single DateTime timestamp through one getter, with no setter.
 */
using System;

#nullable disable
internal interface ITimestamped
{
  DateTime GetTimestamp();
}
