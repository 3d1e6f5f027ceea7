/*
 * Keeps an online leaderboard in Firebase Realtime Database. On Init the model writes the player's
 * best score, nickname and avatar under their user id, then writes the score again on every
 * best-score change. It also listens to a top-ten query. Each query result rebuilds Entries and
 * fires a change signal, which the list mediator answers by rebuilding every row. Each row's
 * mediator then sets its avatar sprite once the row is set up. The commands only forward to the
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Auth;
using CalsaLio.Database;
using CalsaLio.Profile;
using CalsaLio.Profile.Avatars;
using CalsaLio.Score;
using CalsaLio.Strange;
using Firebase.Database;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Leaderboards {
    public class LeaderboardEntry {
        public string nickname;
        public int score, avatar;
    }

    public interface ILeaderboardModel {
        void Init();
        /// <summary>The top players, best first.</summary>
        List<LeaderboardEntry> Entries { get; }
        void UpdateNickname();
        void UpdateAvatar();
    }

    public class OnLeaderboardChangeSignal : HSignal { }

    /// <summary>Started on sign-in: writes the player's data under the user id and follows the top players.</summary>
    public class LeaderboardModel : ILeaderboardModel {
        [Inject] private IAuthService auth;
        [Inject] private IProfileModel profile;
        [Inject] private IScoreModel score;
        [Inject] private OnBestScoreChangeSignal bestScoreChange;
        [Inject] private OnLeaderboardChangeSignal leaderboardChange;
        /// <summary>
        /// Read once in Init, so it is null until then, and every write made while it is null is
        /// skipped.
        /// </summary>
        private string uid;

        /// <summary>
        /// Empty until the first query result arrives, so a list shown before that has no rows.
        /// </summary>
        public List<LeaderboardEntry> Entries { get; private set; } = new();

        public void Init() {
            uid = auth.UserID;
            // Pushes the current values once. After this the score follows the signal, and the
            // nickname and avatar follow their Update methods.
            UpdateScore(score.BestScore);
            UpdateNickname();
            UpdateAvatar();
            bestScoreChange.AddListener(UpdateScore);
            // Firebase raises ValueChanged once with the current data and again on every change
            // under this query.
            DB.Leaderboard.TopPlayers(10).ValueChanged += OnTopPlayers;
        }

        public void UpdateNickname() => Write(DB.Leaderboard.Nickname, profile.Nickname);
        public void UpdateAvatar() => Write(DB.Leaderboard.Avatar, profile.Avatar);
        private void UpdateScore(int best) => Write(DB.Leaderboard.Score, best);

        private void Write(Func<string, DatabaseReference> reference, object value) {
            // The returned task is not awaited, so the caller goes on at once.
            if (uid != null) reference(uid).SetValueAsync(value);
        }

        private void OnTopPlayers(object sender, ValueChangedEventArgs args) {
            // Firebase gives ordered query children in ascending order, so Reverse puts the top of
            // the order first. With scores 40, 70 and 90, the list reads 90, 70, 40.
            Entries = args.Snapshot.Children.Select(c => new LeaderboardEntry {
                nickname = c.Child(DB.Leaderboard.NICKNAME).Value as string,
                score = Convert.ToInt32(c.Child(DB.Leaderboard.SCORE).Value),
                avatar = Convert.ToInt32(c.Child(DB.Leaderboard.AVATAR).Value)
            }).Reverse().ToList();
            leaderboardChange.Dispatch();
        }
    }

    public abstract class LeaderboardCommand : HCommand {
        [Inject] protected ILeaderboardModel leaderboard;
    }

    public class InitializeLeaderboardsCommand : LeaderboardCommand {
        public override void Execute() => leaderboard.Init();
    }

    public class UpdateLeaderboardNicknameCommand : LeaderboardCommand {
        public override void Execute() => leaderboard.UpdateNickname();
    }

    public class UpdateLeaderboardAvatarCommand : LeaderboardCommand {
        public override void Execute() => leaderboard.UpdateAvatar();
    }

    public class LeaderboardListView : View {
        public LeaderboardNodeView nodePrefab;
        public Transform content;

        public void Show(List<LeaderboardEntry> entries) {
            // Destroy is deferred to the end of the frame, so the old rows stay in content until
            // then.
            foreach (Transform node in content) Destroy(node.gameObject);
            // Ranks start at 1, so entry 0 is shown as rank 1.
            for (int i = 0; i < entries.Count; i++) Instantiate(nodePrefab, content, false).Setup(i + 1, entries[i]);
        }
    }

    public class LeaderboardListMediator : HMediator<LeaderboardListView> {
        [Inject] private ILeaderboardModel leaderboard;
        [Inject] private OnLeaderboardChangeSignal leaderboardChange;

        public override void OnRegister() {
            Refresh();
            leaderboardChange.AddListener(Refresh);
        }

        public override void OnRemove() => leaderboardChange.RemoveListener(Refresh);
        private void Refresh() => view.Show(leaderboard.Entries);
    }

    public class LeaderboardNodeView : View {
        public Text rankText, nicknameText, scoreText;
        public Image avatarImage;
        /// <summary>
        /// Raised after the texts are set, so a listener can read Entry.
        /// </summary>
        public event Action OnSetup;

        public LeaderboardEntry Entry { get; private set; }

        public void Setup(int rank, LeaderboardEntry entry) {
            Entry = entry;
            rankText.text = rank.ToString();
            nicknameText.text = entry.nickname;
            scoreText.text = entry.score.ToString();
            OnSetup?.Invoke();
        }
    }

    public class LeaderboardNodeMediator : HMediator<LeaderboardNodeView> {
        [Inject] private AvatarsFactory avatars;

        public override void OnRegister() => view.OnSetup += SetAvatar;
        public override void OnRemove() => view.OnSetup -= SetAvatar;
        /// <summary>
        /// Entry.avatar is an index into the factory's list, and an index out of range throws.
        /// </summary>
        private void SetAvatar() => view.avatarImage.sprite = avatars.GetAvatar(view.Entry.avatar);
    }

    public class LeaderboardsWindow : Windows.Window { }
}
