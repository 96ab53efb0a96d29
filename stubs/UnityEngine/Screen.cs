// Stand-in for Unity's display settings (Screen, Resolution, RefreshRate, QualitySettings): a 1920x1080
// full-screen display at 60 Hz with a fixed list of modes and quality levels; choices are only remembered.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct RefreshRate
    {
        public uint numerator, denominator;

        public double value => denominator == 0 ? 0 : (double)numerator / denominator;
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public RefreshRate refreshRateRatio { get; set; }

        internal Resolution(int width, int height, uint hz) { this.width = width; this.height = height; refreshRateRatio = new RefreshRate { numerator = hz, denominator = 1 }; }
    }

    public static class Screen
    {
        static readonly Resolution[] modes = { new Resolution(1280, 720, 60), new Resolution(1600, 900, 60), new Resolution(1920, 1080, 60), new Resolution(2560, 1440, 60) };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>The display modes, smallest first.</summary>
        public static Resolution[] resolutions => (Resolution[])modes.Clone();
        public static Resolution currentResolution => new Resolution(width, height, 60);

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 5;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => level;
        /// <summary>An index outside the list is brought to the nearest level.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Clamp(index, 0, names.Length - 1);
    }
}
