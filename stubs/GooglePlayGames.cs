// Stand-in for Google Play Games (GooglePlayGames). No service is reached: each call prints one line with its
// values and reports back success, as a signed-in service would. Social (in UnityEngine.cs) carries the rest.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Console.WriteLine("Play Games: activate");
            return Instance;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Console.WriteLine($"Play Games: achievement {achievementID} up {steps} steps");
            callback(true);
        }
    }
}
