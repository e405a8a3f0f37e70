/*
 * Reads one list element through the DEa reader. When the element is absent it returns at once.
 * Otherwise it calls kb().l(gva.dba), hands each matching child to ReadEntry, passes every other
 * child to Lua1RIg, and finishes with DEa1RIU.
 */
using System;

internal static class EntryListReader {
  internal static void Read(DEa reader) {
    Mua element = reader.DEa1RIS(reader.y().y());
    if (element == null) {
      return;
    }
    reader.kb().l(gva.dba);
    while (element.d(iEb.i(-613376369))) {
      String name = (String) element.z();
      if (name == iEb.i(-613376345)) {
        ReadEntry(reader);
      } else {
        element.Lua1RIg();
      }
    }
    reader.DEa1RIU();
  }
  private static void ReadEntry(DEa reader) {
    Mua element = reader.AEa1RIb();
    int index = Nua.j(element.i(iEb.i(-613376266), iEb.i(-612976464)));
    cEa entry = reader.x(index);
    // The loop below runs whether or not reader.x found an entry at that index.
    if (entry != null) {
      entry.j(Tf.q(element.i(iEb.i(-613376282), String.Empty)));
      entry.l(element.n(iEb.i(-613376300), false));
    }
    while (element.d(iEb.i(-613376345))) {
      element.Lua1RIg();
    }
  }
}
