/*
 * Reads one element into a new Scene. Attributes come first, then the sink found in the context is
 * attached, then child cells are imported, and finally transform values are set. Both the
 * attribute and child steps read through context.eofa(), attributes before children.
 */
using ZenbeMex;

internal static class FieldTokenWriter {
   internal static void ExportElementWithFlag(DocumentContext9 context, SourceNode2 source, bool flagged) {
      Scene scene = new Scene();
      context.eoff((string)null);
      ReadAttributes(context, scene);
      // A lookup result of another type would make this cast throw; level info is applied only
      // when both the sink and its level info exist.
      RowSink sink = (RowSink)context.eofb()[context.eofe(), StringTable2.Lookup(-2076434368), context.eoew(), true];
      if(sink != null && sink.GetLevelInfo() != null) {
         sink.GetLevelInfo().bvuh((PropertyMap)scene.GetTransform());
      }

      scene.SetLayer(sink);
      source.bbnq(scene);
      ReadChildren(context, source, scene);
      if(source.bbnv() != null) {
         scene.GetTransform().cwij(UnitConverter.dprl(source.bbnv().etxu().cbnk().edte()));
      }

      if(flagged) {
         scene.GetTransform().bvuf(4040, (object)true);
      }

   }

   internal static void ExportElement(DocumentContext9 context, SourceNode2 source) {
      ExportElementWithFlag(context, source, false);
   }

   private static void ReadAttributes(DocumentContext9 context, Scene scene) {
      PathDataStream reader = context.eofa();

      while(reader.bcuf()) {
         // Attributes the context handles itself are skipped. Two names set version and label, two
         // others warn of major formatting loss, and any other name is reported along with its
         // name.
         if(!context.eoes(reader)) {
            string name = reader.bcun();
            if(name == StringTable2.Lookup(-2076588408)) {
               scene.SetVersion(reader.bcur());
            } else if(name == StringTable2.Lookup(-2076589314)) {
               scene.SetLabel(reader.bcuq());
            } else if(name != StringTable2.Lookup(-2076324768) && name != StringTable2.Lookup(-2076903949)) {
               context.eoes(StringTable2.Lookup(-2076588363), reader.bcun());
            } else {
               context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588363));
            }
         }
      }

   }

   private static void ReadChildren(DocumentContext9 context, SourceNode2 source, Scene scene) {
      PathDataStream reader = context.eofa();

      // Two child names import a cell, differing only in the last flag; any other child is passed
      // over with bcuc().
      while(reader.bcub(StringTable2.Lookup(-2076434368))) {
         string name = reader.bcun();
         if(name == StringTable2.Lookup(-2076434292)) {
            TableCellImporter.ImportCell(context, source, scene, false);
         } else if(name == StringTable2.Lookup(-2076589353)) {
            TableCellImporter.ImportCell(context, source, scene, true);
         } else {
            reader.bcuc();
         }
      }

   }
}
