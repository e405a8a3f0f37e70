/*
 * Reads a cylinder object from a DWG stream into a CadAcshCylinderClass in three stages. ReadBody
 * reads the handle, extended data, reactor count, storage flag, evaluation-expression ids, a
 * history node with sixteen matrix doubles, then the geometry, and ReadTail gathers object
 * references. ReadExtraData later resolves those references against the loaded objects, and
 * ReadCommonData adds the cylinder to the document's object table, so ReadBody must run before
 * ReadExtraData or the reference list stays empty.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

    internal class CylinderClassObject : DwgObjectReader
    {
        private readonly CadAcshCylinderClass cylinder;

        private List<HandleEntry> references;

        protected List<HandleEntry> GetReferenceList()
        {
            return references;
        }

        protected void SetReferenceList(List<HandleEntry> value)
        {
            references = value;
        }

        public CylinderClassObject(CadAcshCylinderClass cadAcshCylinderClass, AcDbObjectType acDbObjectType, DimensionData dwgStreamReader)
            : base(cadAcshCylinderClass, acDbObjectType, dwgStreamReader)
        {
            cylinder = cadAcshCylinderClass;
            SetReferenceList(new List<HandleEntry>());
        }

        public override void ReadBody()
        {
            long handle = GetHandle2();
            // Handles are stored as text using one resource format string, the same one used for
            // the material and soft-owner handles below.
            cylinder.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
            ReadExtendedData(cylinder.XdataContainer);
            GetHelpReader().__na8c07b4a13cb67cb80e58eac();
            // Each read consumes the stream in order, so reordering or dropping any field shifts
            // every later value.
            cylinder.Numreactors = ReadInt();
            GetHelpReader().__nafba8b74e603200b51aadd67();
            cylinder.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
            cylinder.EvalExprParentId = ReadInt();
            cylinder.EvalExprMajor = ReadInt();
            cylinder.EvalExprMinor = ReadInt();
            cylinder.EvalExprValueCode = ReadShort();
            cylinder.EvalExprNodeId = ReadInt();
            cylinder.HistoryNode.Major = ReadInt();
            cylinder.HistoryNode.Minor = ReadInt();
            for (int i = 0; i < 16; i++)
                cylinder.HistoryNode.TransformMatrix.Add(ReadDoubleField());
            
            cylinder.HistoryNode.ColorId = ReadColorIndex();
            cylinder.HistoryNode.StepId = ReadInt();
            cylinder.Major = ReadInt();
            cylinder.Minor = ReadInt();
            cylinder.Height = ReadDoubleField();
            cylinder.MajorRadius = ReadDoubleField();
            cylinder.MinorRadius = ReadDoubleField();
            cylinder.Radius = ReadDoubleField();
            ReadTail();
        }

        public override void ReadExtraData(EntityCollection dynamicLinker)
        {
            foreach (HandleEntry entry in GetReferenceList())
            {
                long handlerOwner = ComputeRelativeHandle(entry);
                DwgObjectReader owner = dynamicLinker.FindByHandle(handlerOwner);
                if (owner == null)
                    continue;
                
                // A material writer sets the material handle and is never taken as the soft owner.
                if (owner is MaterialWriter)
                {
                    cylinder.HistoryNode.MaterialHandle = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                    continue;
                }

                // Other resolved owners set SoftOwner only while IsSoftOwnerSet is false;
                // unresolved handles were skipped above.
                if (!cylinder.IsSoftOwnerSet)
                    cylinder.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }

        public override void ReadCommonData(CadDocument2 gxClassCollection)
        {
            gxClassCollection.GetObjectTable().Add(cylinder);
        }

        protected override void ReadTail()
        {
            // References fill the remainder of the object, up to 24 bytes before the value czfd
            // returns.
            while (GetPosition() < GetStream().czfd() - 24L)
            {
                GetReferenceList().Add(ReadObjectRef());
            }
        }
    }
