/*
 * Supplies four color blend presets for SpriteBatch drawing. Every property read builds a new
 * BlendState, so callers never share one instance. Only the color settings are set, and the alpha
 * settings stay as the BlendState constructor leaves them.
 */
using Microsoft.Xna.Framework.Graphics;

namespace ElysiumSkies.Common.FX
{
    public static class BlendStateEx
    {
        /// <summary>
        /// Min keeps the lower of source and destination in each channel, since both factors are
        /// One; 0.3 against 0.7 gives 0.3.
        /// </summary>
        public static BlendState Darken
        {
            get
            {
                var blendState = new BlendState
                {
                    ColorSourceBlend = Blend.One,
                    ColorDestinationBlend = Blend.One,
                    ColorBlendFunction = BlendFunction.Min
                };
                return blendState;
            }
        }

        /// <summary>
        /// The source is scaled by the destination color and the destination by zero, so the output
        /// is their product; 0.5 over 0.8 gives 0.4.
        /// </summary>
        public static BlendState Multiply
        {
            get
            {
                var blendState = new BlendState
                {
                    ColorSourceBlend = Blend.DestinationColor,
                    ColorDestinationBlend = Blend.Zero,
                    ColorBlendFunction = BlendFunction.Add
                };
                return blendState;
            }
        }

        /// <summary>
        /// Max keeps the higher value in each channel; 0.3 against 0.7 gives 0.7.
        /// </summary>
        public static BlendState Lighten
        {
            get
            {
                var blendState = new BlendState
                {
                    ColorSourceBlend = Blend.One,
                    ColorDestinationBlend = Blend.One,
                    ColorBlendFunction = BlendFunction.Max
                };
                return blendState;
            }
        }

        /// <summary>
        /// Source and destination are summed, so 0.6 plus 0.7 gives 1.3, which a normalized render
        /// target holds at full intensity.
        /// </summary>
        public static BlendState LinearDodge
        {
            get
            {
                var blendState = new BlendState
                {
                    ColorSourceBlend = Blend.One,
                    ColorDestinationBlend = Blend.One,
                    ColorBlendFunction = BlendFunction.Add
                };
                return blendState;
            }
        }
    }
}
