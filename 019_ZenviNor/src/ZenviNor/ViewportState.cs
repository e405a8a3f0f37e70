/*
 * Holds an integer level and a double scale behind get/set pairs; the copy constructor copies both
 * from another instance and throws NullReferenceException when given null.
 */
namespace ZenviNor
{
    internal sealed class ViewportState
    {
        private int level;
        private double scale;
        public ViewportState(ViewportState a)
        {
            SetLevel(a.GetLevel());
            SetScale(a.GetScale());
        }
        public int GetLevel()
        {
            return this.level;
        }
        public void SetLevel(int a)
        {
            this.level = a;
        }
        public double GetScale()
        {
            return this.scale;
        }
        public void SetScale(double a)
        {
            this.scale = a;
        }
    }
}
