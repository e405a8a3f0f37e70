/// <summary>
/// Rejects a two-item difference list with ArgumentException unless it holds a float tensor and
/// then an int tensor whose aaiz size is 1 at indexes 0, 2 and 3, and the float tensor's aaix value
/// is nonzero. The checks run in that order, so the first failure decides the message.
/// </summary>
internal static class ArgumentValidator
{
    private static void ValidateDifferences(global::System.Collections.Generic.List<DataReference> values)
    {
        // A null list fails here too, before any item is read.
        if (values == null || values.Count != 2)
            throw new global::System.ArgumentException("Integrator requires two difference yarns.");

        if (!(values[0] is Tensor<float>))
            throw new global::System.ArgumentException("First difference data needs to be of float type.");

        if (!(values[1] is Tensor<int>))
            throw new global::System.ArgumentException("Second difference data needs to be of int type.");

        int[] size = ((Tensor<int>)values[1]).aaiz();

        if (size[0] != 1 || size[2] != 1 || size[3] != 1)
            throw new global::System.ArgumentException("Second difference data size needs to be 1x1.");

        if (((Tensor<float>)values[0]).aaix() == 0.0f)
            throw new global::System.ArgumentException(string.Format("Difference steps can not be {0}.", ((Tensor<float>)values[0]).aaix()));
    }
}
