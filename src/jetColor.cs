using System;
using System.Drawing;

namespace ViziProbe
{
    /// <summary>
    /// jet colour scale: dark blue at 0, blue, cyan, yellow, red, dark red at 1
    /// </summary>
    public class jetColor
    {
        /// <summary>
        /// colour at a place of the scale
        /// </summary>
        public Color getColor(float place)
        {
            // Places outside 0..1 take the nearest end; NaN, from precomputePlace with equal
            // bounds, takes the low end.
            if (Single.IsNaN(place) || place < 0) place = 0;
            if (place > 1) place = 1;
            // Each channel is a tent of height 1.5 clipped to 0..1, centred at 3/4 for red, 1/2
            // for green and 1/4 for blue.
            return Color.FromArgb(channel(place, 3), channel(place, 2), channel(place, 1));
        }

        /// <summary>
        /// one channel of the scale, 0 to 255
        /// </summary>
        private int channel(float place, float centre)
        {
            float v = 1.5f - Math.Abs(4 * place - centre);
            if (v < 0) v = 0;
            if (v > 1) v = 1;
            return (int)(v * 255);
        }
    }
}
