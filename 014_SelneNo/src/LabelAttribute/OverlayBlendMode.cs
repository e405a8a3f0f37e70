using SelneNo;

    /// <summary>
    /// Represents linear light blend mode
    /// </summary>
    internal sealed class OverlayBlendMode : AlphaBlender
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayBlendMode"/> class
        /// </summary>
        public OverlayBlendMode() : base(BlendMode.LinearLight)
        {
        }

        /// <summary>
        /// Blends one color component
        /// </summary>
        /// <param name="background">Background value</param>
        /// <param name="foreground">Foreground value</param>
        /// <returns>Blended color component value</returns>
        public override byte BlendChannel(byte background, byte foreground, byte channelAlpha, byte backgroundAlpha, byte foregroundAlpha)
        {
            // Linear light: foreground below 128 darkens as background + 2·fg − 255, clamped at 0.
            // Example: bg 100, fg 50 gives 0.
            if (foreground < 128)
            {
                foreground = (byte)(((foreground * 2) < (255 - background)) ? 0 : ((foreground * 2) - (255 - background)));
            }
            else
            {
                // Foreground at 128 or above lightens as background + 2·(fg − 128), clamped at
                // 255. Example: bg 100, fg 200 gives 244.
                foreground = (byte)((background + (2 * (foreground - 128))) > 255 ? 255 : background + (2 * (foreground - 128)));
            }

            return this.ComposeAlpha(background, foreground, backgroundAlpha, foregroundAlpha, channelAlpha);
        }
    }
