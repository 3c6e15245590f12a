using UnityEngine;

namespace BuyerHighlight
{
    // One thresholded noise per 'phase' decides whether a frame is glitching, and a second one which way it is nudged.
    // The phase keeps every frame on its own schedule.
    internal static class Glitch
    {
        // How often per second a glitchable frame decides whether to glitch.
        private const float SlotsPerSecond = 7f;

        // The share of slots in which a frame glitches.
        private const float ChancePerSlot = 0.028f;

        public static bool IsActive(float time, float phase)
        {
            // Noise is in [0, 1), so only values above 0.972 glitch. At 7 slots a second that
            // averages about one glitch every five seconds per frame. The phase shifts both the
            // slot edges and the seed.
            return Noise(Mathf.Floor(time * SlotsPerSecond + phase * 97f) + phase * 13.7f) > 1f - ChancePerSlot;
        }

        // -1 or 1, sampled anew thirty times a second.
        public static float Offset(float time, float phase)
        {
            return Noise(Mathf.Floor(time * 30f) + phase * 7.3f) > 0.5f ? 1f : -1f;
        }

        private static float Noise(float seed)
        {
            float v = Mathf.Sin(seed * 12.9898f) * 43758.5453f;
            // Keeps only the fractional part, so the result is in [0, 1).
            return v - Mathf.Floor(v);
        }
    }
}
