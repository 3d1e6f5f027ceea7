using CalsaLio.Config;
using CalsaLio.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.GameplayUI {
    /// <summary>
    /// The UI colours and fonts, which UIColor and UIFont views pick by index.
    /// </summary>
    public class UIStyleConfig : AbstractConfig {
        public Color[] colors;
        public Font[] fonts;
    }

    /// <summary>
    /// Gives the Graphic on its object the config's colour at its index.
    /// </summary>
    public class UIColor : View {
        [SerializeField] private int index;

        public void Apply(UIStyleConfig style) => GetComponent<Graphic>().color = style.colors[index];
    }

    /// <summary>
    /// Gives the Text on its object the config's font at its index.
    /// </summary>
    public class UIFont : View {
        [SerializeField] private int index;

        public void Apply(UIStyleConfig style) => GetComponent<Text>().font = style.fonts[index];
    }

    public class UIColorMediator : HMediator<UIColor> {
        [Inject] private IConfigService config;

        public override void OnRegister() => view.Apply(config.GetConfig<UIStyleConfig>());
    }

    public class UIFontMediator : HMediator<UIFont> {
        [Inject] private IConfigService config;

        public override void OnRegister() => view.Apply(config.GetConfig<UIStyleConfig>());
    }
}
