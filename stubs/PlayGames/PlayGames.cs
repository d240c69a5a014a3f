// Stand-in for the game-services sign-in (not the real service): there is no account on this machine,
// so every sign-in answers that it failed. It sends nothing anywhere.
using System;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public static void Activate() { }

        /// <summary>Calls back at once with false: not signed in.</summary>
        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }
}
