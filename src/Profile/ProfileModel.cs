/*
 * Stores the player's nickname and avatar index in PlayerPrefs and sends a signal only when a
 * value really changes.
 */
using CalsaLio.Profile.Avatars;
using CalsaLio.Profile.Nicknames;
using CalsaLio.Utils.PlayerPrefs;
using UnityEngine;

namespace CalsaLio.Profile {
    public interface IProfileModel {
        void Init();
        string Nickname { get; set; }
        int Avatar { get; set; }
        /// <summary>The signals are bound in the core context only; other contexts reach them here.</summary>
        NicknameChangedSignal OnNicknameChanged { get; }
        AvatarChangedSignal OnAvatarChanged { get; }
    }

    /// <summary>Saved in PlayerPrefs; the first Init saves a default nickname.</summary>
    public class ProfileModel : IProfileModel {
        private const string NICKNAME = "CalsaLio.Profile.Nickname";
        [Inject] public NicknameChangedSignal OnNicknameChanged { get; private set; }
        [Inject] public AvatarChangedSignal OnAvatarChanged { get; private set; }
        private readonly IntPP avatar = new IntPP("CalsaLio.Profile.Avatar", 0);

        public void Init() {
            // Random.Range with int arguments excludes the maximum, so names run from Player1000
            // to Player9999. An existing nickname is never replaced.
            if (!PlayerPrefs.HasKey(NICKNAME)) PlayerPrefs.SetString(NICKNAME, "Player" + Random.Range(1000, 10000));
        }

        public string Nickname {
            get => PlayerPrefs.GetString(NICKNAME);
            set {
                // The comparison reads PlayerPrefs, so setting the same name saves nothing and
                // sends nothing.
                if (value == Nickname) return;
                PlayerPrefs.SetString(NICKNAME, value);
                OnNicknameChanged.Dispatch(value);
            }
        }

        public int Avatar {
            get => avatar;
            set {
                // The comparison goes through IntPP's conversion to int, so it compares against
                // the stored value, which is 0 while the key is unset.
                if (value == avatar) return;
                avatar.Value = value;
                OnAvatarChanged.Dispatch(value);
            }
        }
    }
}
