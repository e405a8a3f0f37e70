/*
 * A visitor that keeps a reference to the string list it is given, without copying it.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
internal sealed class StringListHolder : VisitorBase {
   internal StringListHolder(List<string> values) {
      items = values;
   }

   private List<string> items;
}
