/*
 * Keeps platform colours in a config: a default colour, and a list of ColorSet entries that each
 * hold one platform colour. Both are reached through static properties that fetch the ColorPalette
 * config.
 */
using System.Collections.Generic;
using CalsaLio.API;
using CalsaLio.Config;
using UnityEngine;

namespace ColorJump.Gameplay.ColorData {
    [System.Serializable]
    public class ColorSet {
        [SerializeField] private Color platformColor = Color.white;

        public Color PlatformColor => platformColor;
    }

    /// <summary>
    /// The default platform colour and the bonus colour sets, read from the config.
    /// </summary>
    public class ColorPalette : AbstractConfig {
        [SerializeField] private Color defaultPlatformColor = Color.white;
        [SerializeField] private List<ColorSet> colorSets = new List<ColorSet>();

        /// <summary>
        /// Looked up through HApi on every access, so each static getter reads the config as it
        /// currently is.
        /// </summary>
        private static ColorPalette Palette => HApi.GetConfig<ColorPalette>();
        public static Color DefaultPlatformColor => Palette.defaultPlatformColor;
        public static List<ColorSet> ColorSets => Palette.colorSets;
    }
}
