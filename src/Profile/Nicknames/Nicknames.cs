/*
 * Binds an InputField to the profile nickname. The field shows the stored name at register, a
 * finished edit writes it back, and a change made anywhere refills the field.
 */
using CalsaLio.Strange;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Profile.Nicknames {
    public class NicknameChangedSignal : HSignal<string> { }

    [RequireComponent(typeof(InputField))]
    public class NicknameView : View {
        public InputField Field => GetComponent<InputField>();
    }

    public class NicknameMediator : HMediator<NicknameView> {
        [Inject] private IProfileModel profile;

        public override void OnRegister() {
            Show(profile.Nickname);
            // Uses onEndEdit, so the name is saved once per edit rather than on every keystroke.
            // An unchanged name sends nothing.
            view.Field.onEndEdit.AddListener(SetNickname);
            profile.OnNicknameChanged.AddListener(Show);
        }

        public override void OnRemove() {
            view.Field.onEndEdit.RemoveListener(SetNickname);
            profile.OnNicknameChanged.RemoveListener(Show);
        }

        private void Show(string nickname) => view.Field.text = nickname;
        private void SetNickname(string nickname) => profile.Nickname = nickname;
    }
}
