/// <summary>
/// Holds three rotation angles and lazily builds a Matrix4 from them. The matrix is cached until
/// any setter clears it, so repeated GetTransform calls do not recompute it.
/// </summary>
[Tag]
internal sealed class EulerRotation {
    #region Fields

    private float? rotationX;
    private float? rotationY;
    private float? rotationZ;
    private Matrix4 cachedTransform;
    #endregion

    public EulerRotation(float rotationX, float rotationY, float rotationZ)
    {
        this.SetRotationX(rotationX);
        this.SetRotationY(rotationY);
        this.SetRotationZ(rotationZ);
    }

    public float GetRotationX() {
        return this.rotationX.GetValueOrDefault();
    }

    public void SetRotationX(float value) {
        this.rotationX = value;
        // Clearing the cache here keeps GetTransform consistent with the new angle; each setter
        // does the same.
        this.cachedTransform = null;
    }

    public float GetRotationY() {
        return this.rotationY.GetValueOrDefault();
    }

    public void SetRotationY(float value) {
        this.rotationY = value;
        this.cachedTransform = null;
    }

    public float GetRotationZ() {
        return this.rotationZ.GetValueOrDefault();
    }

    public void SetRotationZ(float value) {
        this.rotationZ = value;
        this.cachedTransform = null;
    }

    internal Matrix4 GetTransform() {
        if (!rotationX.HasValue && !rotationY.HasValue && !rotationZ.HasValue)
            return null;
        Matrix4 transform = cachedTransform;
        if (transform == null)
        {
            // Composed as RotationZ * RotationY * RotationX; rotations do not commute, so changing
            // this order changes the result.
            Matrix4 cached = Matrix4.RotationZ(rotationZ.GetValueOrDefault()) * Matrix4.RotationY(rotationY.GetValueOrDefault()) * Matrix4.RotationX(rotationX.GetValueOrDefault());
            this.cachedTransform = cached;
            transform = cached;
        }
        return transform;
    }
}
