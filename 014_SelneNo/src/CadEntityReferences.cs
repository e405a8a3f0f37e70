/*
 * Groups five attribute holders that the constructor creates through CadAttributeFactory.aseg.
 * Each is created for this container with the codes Cad092, Cad301, Cad093, Cad302 or Cad280 and
 * one shared StringTable label, and cast to its field's type. The get and set pairs expose the
 * holders; a setter just replaces the reference.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

    [LabelAttribute]
    internal partial class CadEntityReferences : ItemContainerBase
    {
        public CadEntityReferences()
        {
            // Each call passes this as the owner argument. A cast fails with InvalidCastException
            // if aseg returns a different type.
            ownerHandle = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, StringTable.GetString(1522675797));
            ownerObject = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad301, this, StringTable.GetString(1522675797));
            reactorHandle = (CadInt32EntityProperty) CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522675797));
            reactorObject = (CadStringEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad302, this, StringTable.GetString(1522675797));
            colorIndex = (CadShortEntry) CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522675797));
        }

        public CadInt32EntityProperty GetOwnerHandle()
        {
            return ownerHandle;
        }

        public void SetOwnerHandle(CadInt32EntityProperty value)
        {
            ownerHandle = value;
        }

        public CadStringEntry GetOwnerObject()
        {
            return ownerObject;
        }

        public void SetOwnerObject(CadStringEntry value)
        {
            ownerObject = value;
        }

        public CadInt32EntityProperty GetReactorHandle()
        {
            return reactorHandle;
        }

        public void SetReactorHandle(CadInt32EntityProperty value)
        {
            reactorHandle = value;
        }

        public CadStringEntry GetReactorObject()
        {
            return reactorObject;
        }

        public void SetReactorObject(CadStringEntry value)
        {
            reactorObject = value;
        }

        public CadShortEntry GetColorIndex()
        {
            return colorIndex;
        }

        public void SetColorIndex(CadShortEntry value)
        {
            colorIndex = value;
        }
    }
