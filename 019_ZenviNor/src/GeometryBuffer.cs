/*
 * Holds an index array, a weight array, start and end matrices and a style group. The setters are
 * private, so only code inside this class assigns them, and other code reads the values through
 * the getters. The nested matcher accepts a resource context only when its type key equals a fixed
 * resource string and it has a resolver.
 */
using System;

internal sealed class GeometryBuffer : CollectionBase2
{
    private int[] indices;
    private float[] weights;
    private Matrix42 startPoint;
    private Matrix42 endPoint;
    private ContainerGroup style;

    public int[] GetIndices() => this.indices;
    private void SetIndices(int[] a) => this.indices = a;
    public float[] GetWeights() => this.weights;
    private void SetWeights(float[] a) => this.weights = a;
    public Matrix42 GetStartPoint() => this.startPoint;
    private void SetStartPoint(Matrix42 a) => this.startPoint = a;
    public Matrix42 GetEndPoint() => this.endPoint;
    private void SetEndPoint(Matrix42 a) => this.endPoint = a;
    public ContainerGroup GetStyle() => this.style;
    private void SetStyle(ContainerGroup a) => this.style = a;

    [Serializable]
    private sealed class EntityMatcher
    {
        public static readonly GeometryBuffer.EntityMatcher Instance = new GeometryBuffer.EntityMatcher();
        public static Predicate<ResourceContext> MatchPredicate;

        internal bool Matches(ResourceContext a)
        {
            // Uses ordinal string equality, so the key must match exactly, including case. A
            // context with the right key but a null resolver is rejected.
            return a.GetTypeKey() == ResourceStrings2.GetString(-923325973) && a.GetResolver() != null;
        }
    }
}
