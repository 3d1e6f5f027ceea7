using CalsaLio.Profile.Avatars;
using CalsaLio.Profile.Nicknames;
using CalsaLio.Utils.PlayerPrefs;
using UnityEngine;

namespace CalsaLio.Profile {
    public interface IProfileModel {
        void Init();
        string Nickname { get; set; }
        int Avatar { get; set; }
    }

    /// <summary>Saved in PlayerPrefs; the first Init saves a default nickname.</summary>
    public class ProfileModel : IProfileModel {
        private const string NICKNAME = "CalsaLio.Profile.Nickname";
        [Inject] private NicknameChangedSignal nicknameChanged;
        [Inject] private AvatarChangedSignal avatarChanged;
        private readonly IntPP avatar = new IntPP("CalsaLio.Profile.Avatar", 0);

        public void Init() {
            if (!PlayerPrefs.HasKey(NICKNAME)) PlayerPrefs.SetString(NICKNAME, "Player" + Random.Range(1000, 10000));
        }

        public string Nickname {
            get => PlayerPrefs.GetString(NICKNAME);
            set {
                if (value == Nickname) return;
                PlayerPrefs.SetString(NICKNAME, value);
                nicknameChanged.Dispatch(value);
            }
        }

        public int Avatar {
            get => avatar;
            set {
                if (value == avatar) return;
                avatar.Value = value;
                avatarChanged.Dispatch(value);
            }
        }
    }
}
