/*
 * Builds leaderboard database paths. Each user's entry sits under Leaderboards, then the
 * GameName.FromBundleID key, then the uid, with Score, Nickname and Avatar children. TopPlayers
 * orders that per-game node's children by Score and keeps the last entriesCount of them. Because
 * ordering is ascending, those are the highest scores, and they come back lowest first.
 */
using Firebase.Database;
using CalsaLio.Firebase;
using CalsaLio.Utils;

namespace CalsaLio.Database
{
  public static class DB
  {
    public static DatabaseReference Root => HFirebaseDatabase.Instance.RootReference;

    public static class Leaderboard
    {
      private const string LEADERBOARDS = "Leaderboards";

      public const string SCORE    = "Score";
      public const string NICKNAME = "Nickname";
      public const string AVATAR   = "Avatar";

      private static DatabaseReference Self()
      {
        return Root.Child(LEADERBOARDS).Child(GameName.FromBundleID);
      }

      private static DatabaseReference User(string uid)
      {
        return Self()
          .Child(uid);
      }

      public static DatabaseReference Score(string uid)
      {
        return User(uid).Child(SCORE);
      }

      public static DatabaseReference Nickname(string uid)
      {
        return User(uid).Child(NICKNAME);
      }

      public static DatabaseReference Avatar(string uid)
      {
        return User(uid).Child(AVATAR);
      }

      public static Query TopPlayers(int entriesCount)
      {
        Query leaderboards = Leaderboard.Self();
        leaderboards  = leaderboards.OrderByChild(Leaderboard.SCORE);
        leaderboards  = leaderboards.LimitToLast(entriesCount);

        return leaderboards;
      }
    }
  }
}
