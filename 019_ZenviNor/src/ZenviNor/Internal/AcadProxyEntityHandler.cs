/*
 * Handles proxy entities by drawing the proxy graphics readers that the entity builds from the
 * renderer's document settings, and takes the color from the transform entry's owner.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.Internal {
    internal sealed class AcadProxyEntityHandler : CadEntityHandler3 {
        [System.Runtime.CompilerServices.SpecialName]
        public override CadEntityTypeName GetEntityType() => CadEntityTypeName.ACAD_PROXY_ENTITY;

        protected override ArgbColor3 ResolveEntityColor(CadRenderer renderer, TransformEntry entry) => entry.GetOwner();

        protected override List<ByteStreamReader3> FlattenEntities(CadEntityBase entity, CadRenderer renderer) {
            // The cast means this handler only accepts CadAcadProxyEntity objects; any other
            // entity type throws.
            CadAcadProxyEntity cadAcadProxyEntity = (CadAcadProxyEntity)entity;
            return cadAcadProxyEntity.GetProxyGraphicsReaders(renderer.GetEldeTix()
                 .GetDocumentSettings());
        }
    }
}
