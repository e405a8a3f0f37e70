/*
 * Creates the underlay entity that matches the type name fixed at construction, with DGN, DWF and
 * PDF underlays each getting their own class; any other type name throws
 * ArgumentOutOfRangeException when GetCadEntity is called, not when the factory is built.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;
internal sealed class UnderlayEntityFactory : ICadEntityProvider {
   public UnderlayEntityFactory(CadEntityTypeName typeName) {
      this.typeName = typeName;
   }

   public CadEntityBase GetCadEntity() {
      switch (typeName) {
          default:
              throw new ArgumentOutOfRangeException();
         case CadEntityTypeName.DGNUNDERLAY:
            return new CadDgnUnderlay();

         case CadEntityTypeName.DWFUNDERLAY:
            return new CadDwfUnderlay();

         case CadEntityTypeName.PDFUNDERLAY:
            return new CadPdfUnderlay();
      }
   }

   private CadEntityTypeName typeName;
}
