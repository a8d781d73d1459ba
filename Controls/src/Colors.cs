/*
 * Builds one glass brush per GlassColor on first request and hands that same instance to every
 * later caller, until ClearGlassColorCache drops it and the next request builds a fresh one.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Tracker.Controls
{
    /// <summary>
    /// The glass brushes of the glass controls, made once per colour and kept until cleared.
    /// </summary>
    public static class Colors
    {
        public enum GlassColor { Blue, Green, Silver }

        private static readonly Dictionary<GlassColor, Brush> cache = new Dictionary<GlassColor, Brush>();

        internal static Brush GlassBrush(GlassColor color)
        {
            Brush brush;
            if (!cache.TryGetValue(color, out brush))
            {
                // Blue gives SteelBlue and Green gives SeaGreen; every other value, Silver
                // included, falls through to Silver.
                Color tint = color == GlassColor.Blue ? System.Windows.Media.Colors.SteelBlue
                    : color == GlassColor.Green ? System.Windows.Media.Colors.SeaGreen : System.Windows.Media.Colors.Silver;
                // An angle of 90 runs the gradient from top to bottom, white above and the tint
                // below.
                brush = new LinearGradientBrush(System.Windows.Media.Colors.White, tint, 90);
                cache[color] = brush;
            }
            return brush;
        }

        public static void ClearGlassColorCache(GlassColor color)
        {
            // Removing a colour that is not cached does nothing, and brushes already handed out
            // are left as they are.
            cache.Remove(color);
        }
    }
}
