/// <summary>
/// Rasterizes the triangles of the camera mesh into a fixed-size bitmap, using a per-pixel depth
/// buffer that is reset to 1 at the start of every pass. RenderScene multiplies the camera matrix
/// by two accumulator matrices and culls each triangle by testing its normal against an accumulator
/// vector. It can relight a triangle from the bias vector, then passes each remaining triangle to
/// Rasterize with both images. Render and Draw each run the whole pass again, and camera starts
/// unset, so SetCamera must come first.
/// </summary>
internal sealed class ImageRenderer4 {
    private int width;
    private int height;
    private System.Drawing.Bitmap bitmap;
    private double[,] depthBuffer;
    [Tracked]
    private MeshBuilderBase camera;
    private pa accumulator = new pa();
    private Vector3 bias;
    public ImageRenderer4(int width, int height) {
        this.width = width;
        this.height = height;
        bitmap = new System.Drawing.Bitmap(this.width, this.height);
        depthBuffer = new double[this.width, this.height];
    }
    public int Width() {
        return width;
    }
    public int Height() {
        return height;
    }
    public MeshBuilderBase Camera() {
        return camera;
    }
    public void SetCamera(MeshBuilderBase value) {
        camera = value;
    }
    public pa Accumulator() {
        return accumulator;
    }
    public Vector3 Bias() {
        return bias;
    }
    public void SetBias(Vector3 value) {
        bias = value;
    }
    public void AccumulateVectors(Vector3 first, Vector3 second, Vector3 third) {
        accumulator.nqo(first, second, third);
    }
    public void AccumulateScalars(double first, double second, double third) {
        accumulator.nqo(first, second, third);
    }
    public void ScaleRadiance(Matrix4 matrix) {
        Camera().vsy(Camera().vsz() * matrix);
    }
    public void AddOffset(Vector3 offset) {
        Accumulator().nqo(Accumulator().nqo() + offset);
    }
    private void ResetDepthBuffer() {
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                depthBuffer[x, y] = 1;
            }
        }
    }
    public System.Drawing.Bitmap Render() {
        RenderScene();
        return bitmap;
    }
    private void RenderScene() {
        ResetDepthBuffer();
        double shade;
        int i;
        Vec4 normal;
        ijb sourceImage;
        ijb targetImage;
        Matrix4 viewMatrix = camera.vsz();
        Matrix4 worldMatrix = Accumulator().nqw();
        Matrix4 transformMatrix = Accumulator().nqx();
        // The product is taken in the order view, world, transform, and this one matrix is used
        // for every triangle in the pass.
        Matrix4 combined = (viewMatrix * worldMatrix * transformMatrix);
        sourceImage = new ijb(Camera().vta());
        targetImage = new ijb(bitmap);
        // Both images are opened with brsf here and closed with brsg after the loop, so every
        // Rasterize call happens between the two.
        sourceImage.brsf();
        targetImage.brsf();
        for (i = 0; i < camera.vtb().Length; i++) {
            ShadedTriangle triangle = camera.vtb()[i];
            normal = triangle.ComputeNormal().ToVector4();
            // Setting w to zero means any translation in the camera matrix cannot shift the
            // normal, so the facing test sees only a direction.
            normal = new Vec4(normal.X, normal.Y, normal.Z, 0);
            // Only triangles whose transformed normal has a negative dot product with nqr() are
            // shaded and drawn; the others are skipped.
            if (Vector3.Dot((normal * viewMatrix).ToVector3(), Accumulator().nqr()) < 0) {
                // When bias equals Vector3.buav, the triangle keeps the intensity it already had.
                if (!bias.IsEqualTo(Vector3.buav)) {
                    shade = Vector3.Dot(triangle.ComputeNormal(), bias);
                    shade = System.Math.Max(0, shade);
                    // Negative dot products were clamped to 0, so the lowest intensity is 0.5; a
                    // dot of 0.5 gives 0.9*0.5+0.5 = 0.95.
                    shade = 0.9 * shade + 0.5;
                    triangle.intensity = shade;
                }
                triangle.Rasterize(depthBuffer, targetImage, sourceImage, combined);
            }
        }
        sourceImage.brsg();
        targetImage.brsg();
    }
    public void Draw(System.Drawing.Graphics graphics) {
        RenderScene();
        graphics.DrawImage(bitmap, 0, 0);
    }
}
