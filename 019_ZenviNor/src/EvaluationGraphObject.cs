/*
 * Serializes an evaluation graph object. CollectReferences turns the soft owner, reactors, hard
 * owner and each node's expression handle into HandleEntry records, in that order. Close then
 * writes the graph fields and the node and edge tables, and finally writes those entries through
 * OnInitialize. The list starts empty in the constructor and only CollectReferences fills it, so
 * calling Close first writes no handle entries.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;
using System;
using ZenviNor.FileFormats.Cad;

internal class EvaluationGraphObject : CadObjectRecord3
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph graph;
    private System.Collections.Generic.List<HandleEntry> references;
    public EvaluationGraphObject(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph evaluationGraph, DimensionData data) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ACAD_EVALUATION_GRAPH, data)
    {
        SetBuffer(buffer);
        graph = evaluationGraph;
        SetReferences(new System.Collections.Generic.List<HandleEntry>());
    }

	public override void Close()
	{
		WriteXData(graph.XdataContainer);
		GetObjectReader().WriteHeader(0);
		WriteInteger(graph.Numreactors);
		GetObjectReader().WriteBit(true);
		GetObjectReader().WriteValue(graph.StorageFlag);
		WriteInteger(graph.GetFirstNodeIndex());
		WriteInteger(graph.GetLastNodeIndex());
		WriteInteger(graph.NodeInfo.Count);
		// Each node writes its id, edge flags and next id, then every value of its Node array
		// without a length prefix.
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphNode node in graph.NodeInfo)
		{
			WriteInteger(node.Id);
			WriteInteger(node.EdgeFlags);
			WriteInteger(node.NextId);
			int[] nodeIds = node.Node;
			for (int index = 0; index < nodeIds.Length; index++)
			{
				WriteInteger(nodeIds[index]);
			}
		}
		WriteInteger(graph.EdgeInfo.Count);
		// Edges follow the same pattern: five integers, then the whole OutEdge array with no
		// length.
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphEdge edge in graph.EdgeInfo)
		{
			WriteInteger(edge.Id);
			WriteInteger(edge.NextId);
			WriteInteger(edge.Edge1);
			WriteInteger(edge.Edge2);
			WriteInteger(edge.Edge3);
			int[] outEdges = edge.OutEdge;
			for (int index = 0; index < outEdges.Length; index++)
			{
				WriteInteger(outEdges[index]);
			}
		}
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(graph.SoftOwner))
        {
            long softOwnerHandle = System.Convert.ToInt64(graph.SoftOwner, 16);
            CadObjectRecord3 owner = items.Find(softOwnerHandle);
            // A soft owner handle that items cannot find adds no entry at all.
            if (owner != null)
            {
                HandleEntry softOwnerEntry = new HandleEntry();
                GetReferences().Add(softOwnerEntry);
                // Codes 6 and 8 are chosen when the owner sits one position after or before this
                // object, and they store no handle. For example, this at 0x20 with the owner at
                // 0x21 gives 0x20 - 0x21 + 1 = 0, which is code 6. An owner at 0x1F gives code 8.
                // Any other distance stores the full handle under code 4.
                if (GetStartPosition() - owner.GetStartPosition() + 0x1L == 0x0L)
                {
                    softOwnerEntry.SetCode(0x6);
                }
                else if (GetStartPosition() - owner.GetStartPosition() - 0x1L == 0x0L)
                {
                    softOwnerEntry.SetCode(0x8);
                }
                else
                {
                    softOwnerEntry.SetCode(0x4);
                    softOwnerEntry.SetIndex(CountSignificantBytes(softOwnerHandle));
                    softOwnerEntry.SetHandle(softOwnerHandle);
                }
            }
        }
		foreach (string reactor in graph.Reactors)
        {
            long reactorHandle = System.Convert.ToInt64(reactor, 0x10);
            HandleEntry reactorEntry = new HandleEntry();
            reactorEntry.SetCode(4);
            reactorEntry.SetIndex(CountSignificantBytes(reactorHandle));
            reactorEntry.SetHandle(reactorHandle);
            GetReferences().Add(reactorEntry);
		}
        if (!string.IsNullOrEmpty(graph.HardOwner))
        {
            long hardOwnerHandle = System.Convert.ToInt64(graph.HardOwner, 0x10);
            HandleEntry hardOwnerEntry = new HandleEntry();
            hardOwnerEntry.SetCode(0x3);
            hardOwnerEntry.SetIndex(CountSignificantBytes(hardOwnerHandle));
            hardOwnerEntry.SetHandle(hardOwnerHandle);
            GetReferences().Add(hardOwnerEntry);
        }
		foreach (ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraphNode node in graph.NodeInfo)
		{
			// Every node adds one code 3 entry, so the list ends with one reference per node, in
			// node order.
			long expressionHandle = System.Convert.ToInt64(node.EvaluationExprHandle, 0x10);
			HandleEntry expressionEntry = new HandleEntry();
			expressionEntry.SetCode(0x3);
			expressionEntry.SetIndex(CountSignificantBytes(expressionHandle));
			expressionEntry.SetHandle(expressionHandle);
			GetReferences().Add(expressionEntry);
		}
    }

    protected System.Collections.Generic.List<HandleEntry> GetReferences()
    {
        return references;
    }

    protected void SetReferences(System.Collections.Generic.List<HandleEntry> value)
    {
        references = value;
    }

    protected override void OnInitialize()
    {
		foreach (HandleEntry entry in GetReferences())
        {
			WriteHandleEntry(entry);
        }
    }
}
