/*
 * Lets the player choose an avatar from a list of sprites, and an avatar is stored and sent only
 * as its list index. The window builds one choose button per sprite. A click stores that index in
 * the profile and closes the window. The current-avatar mediator shows the profile's avatar and
 * follows its change signal.
 */
using System.Collections.Generic;
using CalsaLio.Strange;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Profile.Avatars {
    /// <summary>An avatar's id is its index.</summary>
    public class AvatarsFactory : MonoBehaviour {
        public List<Sprite> avatars;
        /// <summary>
        /// An id outside 0 to Count-1 throws, as the List indexer does, so a stored id must stay
        /// below the sprite count.
        /// </summary>
        public Sprite GetAvatar(int id) => avatars[id];
    }

    public class AvatarChangedSignal : HSignal<int> { }

    [RequireComponent(typeof(Image))]
    public class CurrentAvatarView : View {
        public void SetAvatar(Sprite avatar) => GetComponent<Image>().sprite = avatar;
    }

    public class CurrentAvatarMediator : HMediator<CurrentAvatarView> {
        [Inject] private IProfileModel profile;
        [Inject] private AvatarsFactory avatars;

        public override void OnRegister() {
            SetAvatar(profile.Avatar);
            profile.OnAvatarChanged.AddListener(SetAvatar);
        }

        public override void OnRemove() => profile.OnAvatarChanged.RemoveListener(SetAvatar);
        private void SetAvatar(int id) => view.SetAvatar(avatars.GetAvatar(id));
    }

    [RequireComponent(typeof(Image))]
    public class ChooseAvatarButton : HButton {
        public int ID { get; private set; }

        public void Setup(int id, Sprite avatar) {
            ID = id;
            GetComponent<Image>().sprite = avatar;
        }
    }

    public class ChooseAvatarMediator : HButtonMediator<ChooseAvatarButton> {
        [Inject] private IProfileModel profile;
        [Inject] private IWindowModel windowModel;

        protected override void OnClick() {
            // Choosing the current avatar again sends no signal, but the window still closes.
            profile.Avatar = view.ID;
            // Hides every AvatarsWindow found, not only the one that holds this button.
            windowModel.Hide<AvatarsWindow>();
        }
    }

    public class AvatarsWindowButton : HButton { }

    public class AvatarsWindowButtonMediator : HButtonMediator<AvatarsWindowButton> {
        [Inject] private WindowFactory windowFactory;

        /// <summary>
        /// Each click creates a new window, whose Awake then builds the buttons.
        /// </summary>
        protected override void OnClick() => windowFactory.CreateWindow<AvatarsWindow>().Show(0f);
    }

    public class AvatarsWindow : Window {
        public ChooseAvatarButton buttonPrefab;
        public Transform content;
        [Inject] private AvatarsFactory factory;

        protected override void Awake() {
            base.Awake();
            // Runs after base.Awake and reads the injected factory. Button i gets sprite i, which
            // keeps each id equal to its sprite's index.
            for (int i = 0; i < factory.avatars.Count; i++) Instantiate(buttonPrefab, content, false).Setup(i, factory.avatars[i]);
        }
    }
}
