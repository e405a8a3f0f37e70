/*
 * Maps each BUe value to a string fetched with YFP.O under a fixed integer key; any value without
 * a case throws ArgumentOutOfRangeException, whose message also comes from YFP.O.
 */
using System;

internal static class nUe {
  internal static string d(BUe value) {
    switch (value) {
      case BUe.BUean:
        return YFP.O(-745915127);
      case BUe.BUeac:
        return YFP.O(-746060587);
      case BUe.BUeat:
        return YFP.O(-746060602);
      case BUe.BUeax:
        return YFP.O(-746060618);
      case BUe.BUeaB:
        return YFP.O(-746060638);
      case BUe.BUeaX:
        return YFP.O(-746060653);
      case BUe.BUead:
        return YFP.O(-746060660);
      case BUe.BUeaE:
        return YFP.O(-746060676);
      case BUe.BUeaH:
        return YFP.O(-746060696);
      case BUe.BUeaL:
        return YFP.O(-746060711);
      case BUe.BUeap:
        return YFP.O(-746060727);
      case BUe.BUeaU:
        return YFP.O(-746060739);
      case BUe.BUeaQ:
        return YFP.O(-746060767);
      case BUe.BUebe:
        return YFP.O(-746060782);
      case BUe.BUebE:
        return YFP.O(-746060794);
      case BUe.BUebX:
        return YFP.O(-746060791);
      case BUe.BUebH:
        return YFP.O(-746060296);
      // Reached for undefined BUe values, such as an out-of-range integer cast to the enum.
      default:
        throw new ArgumentOutOfRangeException(YFP.O(-746060308));
    }
  }
}
