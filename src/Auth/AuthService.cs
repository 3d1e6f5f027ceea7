/*
 * Gives the player an identity. Init sets the device's unique identifier with provider "offline".
 * SignIn then tries the Firebase anonymous sign-in, and on success swaps in that user's id with
 * provider "anonymous" and dispatches OnAuthenticateSignal. Call Init first, because until a
 * sign-in succeeds, readers see the device id.
 */
using CalsaLio.Strange;
using Firebase.Auth;
using Firebase.Extensions;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Auth {
    public interface IAuthService {
        void Init();
        void SignIn();
        string UserID { get; }
        string CurrentAuthProvider { get; }
    }

    public class OnAuthenticateSignal : HSignal { }

    /// <summary>
    /// Offline with the device id until the Firebase anonymous sign-in succeeds.
    /// </summary>
    [UsedImplicitly]
    public class AuthService : IAuthService {
        [Inject] private OnAuthenticateSignal onAuthenticate;

        public string UserID { get; private set; }
        public string CurrentAuthProvider { get; private set; }

        public void Init() {
            UserID = SystemInfo.deviceUniqueIdentifier;
            CurrentAuthProvider = "offline";
        }

        public void SignIn() {
            // ContinueWithOnMainThread runs the callback on Unity's main thread, so the Unity API
            // and the signal's listeners are used from there.
            FirebaseAuth.DefaultInstance.SignInAnonymouslyAsync().ContinueWithOnMainThread(task => {
                // A failed or cancelled task only logs. UserID and CurrentAuthProvider keep their
                // offline values, and no signal is dispatched.
                if (!task.IsCompletedSuccessfully) {
                    Debug.LogError("[Auth] Sign-in failed.");
                    return;
                }
                UserID = task.Result.UserId;
                CurrentAuthProvider = "anonymous";
                onAuthenticate.Dispatch();
            });
        }
    }
}
