/*
 * Holds the scale, height, position, transform, block list and text tied to one renderer, with
 * plain getters and setters apart from the transform.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
internal sealed class CadMLeaderContext {
   public CadMLeaderContext(CadRenderer renderer) {
      this.renderer = renderer;
   }

   public float GetScale() {
      return scale;
   }

   public void SetScale(float value) {
      scale = value;
   }

   public double GetHeight() {
      return height;
   }

   public void SetHeight(double value) {
      height = value;
   }

   public Cad3DPoint GetPosition() {
      return position;
   }

   public void SetPosition(Cad3DPoint value) {
      position = value;
   }

   public Matrix4 GetTransform() {
      return transform;
   }

   public void SetTransform(Matrix4 value) {
      transform = value;
      // A new transform clears the renderer's cached transform, so an old cached value is not
      // reused after a change.
      renderer.SetCachedTransform(null);
   }

   public List<CadMLeaderBlock> GetBlocks() {
      return blocks;
   }

   public void SetBlocks(List<CadMLeaderBlock> value) {
      blocks = value;
   }

   public string GetText() {
      return text;
   }

   public void SetText(string value) {
      text = value;
   }

   /// <summary>
   /// Every field goes back to zero or null through its setter, so the renderer's cache is cleared
   /// too; the renderer reference stays.
   /// </summary>
   public void Reset() {
      SetScale(0);
      SetHeight(0);
      SetPosition(null);
      SetTransform(null);
      SetBlocks(null);
      SetText(null);
   }

   private readonly CadRenderer renderer;
   private Matrix4 transform;
   private float scale;
   private double height;
   private Cad3DPoint position;
   private List<CadMLeaderBlock> blocks;
   private string text;
}
