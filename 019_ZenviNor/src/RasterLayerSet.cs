/*
 * Collects brush states and encodes them, together with a main layer encoder and optional
 * sub-layer encoders, into one shared bit writer. The source must be set first, because Save reads
 * its mesh entity count and creates one sub-layer encoder for each entity beyond the first.
 * Restore then writes the brush bits, followed by the main layer and the sub-layers, all into
 * indexWriter. subLayers stays null until Save creates it, so SetMode needs Save to have run.
 */
using System.Collections.Generic;

internal class RasterLayerSet : sfo
{
    private RangeEncoder3 mainLayer = new RangeEncoder3();

    private BitWriter9 indexWriter = new BitWriter9();

    private List<BufferState> brushes = new List<BufferState>();

    private sgo source;

    private RangeEncoder3[] subLayers;

    /// <summary>
    /// Bit width for each brush, indexed by the brush's numeric value, so brush values must lie in
    /// 0..15. Values 0 and 15 get width 0, while value 1, for example, is written in 3 bits.
    /// </summary>
    private static readonly int[] BitWidths = new int[]
	{
		0,
		3,
		4,
		4,
		4,
		1,
		1,
		2,
		4,
		2,
		3,
		3,
		3,
		3,
		4,
		0
	};

    public RasterLayerSet()
    {
    }

    public virtual void __neab031d710dcd6325c968cd7(sgo a)
    {
        source = a;
    }

    public void Save()
    {
        var mesh = source.GetOffset().cblx();
        mainLayer.Begin();
        // With 3 entities two sub-layer encoders are made. With one or none, subLayers keeps its
        // previous value.
        if (mesh.GetEntityCount() > 1)
        {
            subLayers = new RangeEncoder3[mesh.GetEntityCount() - 1];
            for (var i = 0; i < mesh.GetEntityCount() - 1; i++)
            {
                subLayers[i] = new RangeEncoder3();
                subLayers[i].Begin();
            }
        }
    }

    public void SetVisible(bool a)
    {
        mainLayer.__n88ff4241014413acf59fdabd(a);
    }

    protected void PublishMainLayer()
    {
        mainLayer.Draw(indexWriter);
    }

    protected void BuildIndexBuffer()
    {
        // The bit section is sized at three times the mesh's triangle count.
        indexWriter.BeginBits(source.GetOffset().cblx().GetTriangleCount() * 3, true);
        // Brushes are written in the reverse of the order in which SetBrush added them.
        for (var i = brushes.Count - 1; i >= 0; i--)
        {
            indexWriter.WriteBits((int)BitWidths[(int)brushes[i]], (uint)((int)brushes[i]));
        }
        indexWriter.EndBits();
    }

    protected void PublishSubLayers()
    {
        if (subLayers != null)
        {
            for (var i = 0; i < subLayers.Length; i++)
            {
                subLayers[i].Draw(indexWriter);
            }
        }
    }

    public virtual void __n9c4a279d6a4e26bd851eefee(int a)
    {
    }

    public virtual void SetBrush(BufferState a)
    {
        brushes.Add(a);
    }

    public void SetMode(int layerIndex, bool visible)
    {
        subLayers[layerIndex].__n88ff4241014413acf59fdabd(visible);
    }

    public virtual void Restore()
    {
        // The order is fixed: brush bits first, then the main layer, then the sub-layers, all
        // appended to the same writer.
        BuildIndexBuffer();
        PublishMainLayer();
        PublishSubLayers();
    }

    public virtual int GetDepth()
    {
        return brushes.Count;
    }

    public BitWriter9 GetPen()
    {
        return indexWriter;
    }

    protected BitWriter9 GetIndexBuffer()
    {
        return indexWriter;
    }
}
