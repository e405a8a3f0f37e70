/// <summary>
/// Builds a chain of WaveletTransform levels, then reads or reconstructs it. The constructor wraps
/// the input array and adds tiffIteration more levels, each built from the previous level's
/// bandName band and linked back through NextLevel, so zero iterations leave a single level. The
/// two pass methods read fixed bands of the last level. ComputeFinalResult walks back to the first
/// level, writing each reconstruction into the earlier level's bandName band.
/// </summary>
internal sealed class ConvolutionChain
{
    private WaveletTransform rootTransform;
    
    private string bandName = StringDecoder.DecodeString(312594904);
    
    internal ConvolutionChain(int[,] bytes, int tiffIteration, string filter = "")
    {
        // An empty filter keeps the decoded default band name.
        bandName = filter != string.Empty ? filter : bandName;

        var headNode = new WaveletTransform(bytes);
        for (int i = 0; i < tiffIteration; i++)
        {
            var node = new WaveletTransform(headNode.GetBand(bandName));
            node.NextLevel = headNode;
            headNode = node;
        }
        rootTransform = headNode;
    }

    internal int[,] ComputeFirstPass()
    {
        return rootTransform.GetBand(StringDecoder.DecodeString(312930057));
    }

    internal int[,] ComputeSecondPass()
    {
        return rootTransform.GetBand(StringDecoder.DecodeString(312930078));
    }

    internal int[,] ComputeFinalResult()
    {
        return ReconstructChain(this.rootTransform).Reconstruct();
    }

    private WaveletTransform ReconstructChain(WaveletTransform treeNode)
    {
        if(treeNode == null)
        {
            var userMessage = StringDecoder.DecodeString(312929883);
            throw new SelneNo.CoreExceptions.DigitalSignatureException(userMessage);
        }

        if(treeNode.NextLevel != null)
        {
            var shiftedBytes = treeNode.Reconstruct();
            treeNode.NextLevel.SetBand(shiftedBytes, bandName);
            treeNode = ReconstructChain(treeNode.NextLevel);
        }

        return treeNode;
    }
}
