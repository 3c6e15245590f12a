using UnityEngine;

namespace BuyerHighlight
{
    // A resolved set of display choices, so nothing downstream deals with indexes or with the custom RGB entries.
    internal sealed class HighlightStyle
    {
        public Color WantedColor;
        public Color ContrabandColor;
        public Color StolenColor;
        public Color AccentColor;
        public bool AccentFollowsFrame;
        public float Opacity;
        public int ThicknessInGamePixels;
        public bool IsCyberpunk;
        public bool ShowGlow;
        public bool ShowChaser;
        public bool ShowGlitch;
        public bool ShowPulse;
        /// <summary>
        /// The settings revision this was built from, compared to decide when to rebuild.
        /// </summary>
        public int Revision;

        /// <summary>
        /// Chaser and glitch animate only the Cyberpunk style; plain animates only with pulse. Glow
        /// never needs re-animation.
        /// </summary>
        public bool IsAnimated => (IsCyberpunk && (ShowChaser || ShowGlitch || ShowPulse)) || (!IsCyberpunk && ShowPulse);

        // The accent colour, or 'frame' - the frame's own colour - when the accent follows the frame.
        public Color AccentFor(Color frame)
        {
            return AccentFollowsFrame ? frame : AccentColor;
        }
    }
}
