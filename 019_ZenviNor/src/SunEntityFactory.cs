/// <summary>
/// Creates a new, empty CAD sun entity on each call to GetCadEntity.
/// </summary>
internal sealed class SunEntityFactory : ICadEntityProvider
    {
        public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
        {
            return new ZenviNor.FileFormats.Cad.CadObjects.CadSun();
        }
    }
