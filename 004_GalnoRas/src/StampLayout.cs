using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.Drawing;

    /// <summary>
    /// The constructor fixes every renderer and its bounds once. Draw only replays them in
    /// insertion order, with outer lines first and inner lines after.
    /// </summary>
    internal sealed class StampLayout
    {
        private StampSignOptions options;
        private Rectangle bounds;
        private List<IStampRenderer> elements;

        internal double scale = 1.0;

        public StampLayout(StampSignOptions options, Rectangle boundingBox, double multiplier = 1.0)
        {
            SetOptions(options);
            SetElements(new List<IStampRenderer>());
            this.scale = multiplier;

            // The box is scaled first, so later spacing and limits are measured against the scaled
            // rectangle.
            SetBounds(StampLayout2.ScaleRectangle(boundingBox, this.scale));

            var space = 0;

            var oldWidth = GetBounds().Width / 2;
            var oldHeight = GetBounds().Height / 2;
            // Outer lines are skipped once space reaches half the smaller side. For example, a
            // 100x60 box gives 30.
            int maxSpace = System.Math.Min(oldWidth, oldHeight);

            for (int i = 0; i < options.OuterLines.Count; i++)
            {
                StampLine line = options.OuterLines[i];

                if (line == null || !line.Visible || line.Height <= 0 || space >= maxSpace)
                    continue;

                IStampRenderer item = StampLayout2.CreateStampShape(options.StampType, line, GetBounds(), ref space, this.scale);
                GetElements().Add(item);
            }

            int x = space;
            int y = space;
            // After the outer lines, space insets the inner frame on every side. If the outer
            // lines use it all up, no inner lines are placed.
            int width = GetBounds().Width - space * 2;
            int height = GetBounds().Height - space * 2;

            // Если на рамку осталось то отрисовываем элементы в ней
            if (width > 0 && height > 0)
            {
                Rectangle innerBounding = new Rectangle(x, y, width, height);

                int innerLinesHeight = 0;
                for (int i = 0; i < options.InnerLines.Count; i++)
                {
                    StampLine line = options.InnerLines[i];

                    if (line == null || !line.Visible || line.Height <= 0)
                        continue;

                    var height2 = StampLayout2.ScaleInt(line.Height, this.scale);
                    innerLinesHeight += height2;
                }

                // Размещаем строки посередине штампа
                var yLimit = innerBounding.Y + innerBounding.Height;
                // Inner lines are centred vertically. For example, a frame height of 80 with 50 of
                // lines leaves 15 above them. When the lines fill the frame or exceed it, they
                // start at its top.
                var verticalSpace2 = innerLinesHeight >= innerBounding.Height ? 0 : (innerBounding.Height - innerLinesHeight) / 2;
                space += verticalSpace2;

                for (int i = 0; i < options.InnerLines.Count; i++)
                {
                    StampLine line = options.InnerLines[i];

                    if (line == null || !line.Visible || line.Height <= 0)
                        continue;

                    var height2 = StampLayout2.ScaleInt(line.Height, this.scale);
                    if ((space + height2) > yLimit)
                        continue;

                    var item = new StampLinePainter(line, scale);
                    item.bounds = StampLayout2.CalculateStampBounds(options, GetBounds(), innerBounding, space, height2);

                    GetElements().Add(item);

                    // Each placed line pushes the next one down by its scaled height.
                    space += height2;
                }
            }


        }
        private StampSignOptions GetOptions() { return this.options; }

        private void SetOptions(StampSignOptions value)
        {
            this.options = value;
        }

        /// <summary>
        /// Bounding
        /// </summary>
        private Rectangle GetBounds() { return this.bounds; }

        private void SetBounds(Rectangle value)
        {
            this.bounds = value;
        }

        internal System.Collections.Generic.List<IStampRenderer> GetElements() { return this.elements; }

        internal void SetElements(System.Collections.Generic.List<IStampRenderer> value)
        {
            this.elements = value;
        }

        /// <summary>
        /// Accept the graphics
        /// </summary>
        public void Draw(Graphics graphics)
        {
            foreach (IStampRenderer shapeBase in GetElements())
            {
                shapeBase.Draw(graphics);
            }
        }
    }
