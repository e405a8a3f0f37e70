/*
 * Exception subtype with no members of its own, so catch blocks can tell it apart by type.
 */
using System;

namespace Aspose.PSD
{
  internal sealed class DecoderException2 : Exception
  {
  }
}
