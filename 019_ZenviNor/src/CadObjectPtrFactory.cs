/*
 * Supplies a new CadObjectPtr as the base object on every call.
 */
using CadObjectPtr = ZenviNor.FileFormats.Cad.CadObjects.CadObjectPtr;

internal sealed class CadObjectPtrFactory : IBaseObjectProvider
    {
      public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
      {
        return new CadObjectPtr();
      }
    }
