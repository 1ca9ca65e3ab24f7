// Stand-ins for EasyMobile's GameServices (a local leaderboard keeping each board's best score),
// the RCC car-physics asset's controller and UI, and the Firebase namespaces.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class GameServices
    {
        static bool signedIn;
        static Dictionary<string, long> best = new Dictionary<string, long>();
        static GameServices() { Engine.onReset += () => { signedIn = false; best.Clear(); }; }

        // Host: the sign-in done at launch.
        public static void Init() { signedIn = true; }
        public static bool IsInitialized() { return signedIn; }
        public static void ReportScore(long score, string leaderboardName, Action<bool> callback = null)
        {
            if (!best.TryGetValue(leaderboardName, out long b) || score > b) best[leaderboardName] = score;
            callback?.Invoke(true);
        }
        // Host: the board's best score, 0 when none.
        public static long BestScore(string leaderboardName) { return best.TryGetValue(leaderboardName, out long b) ? b : 0; }
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning = true;
    public void KillEngine() { engineRunning = false; }
}

public class RCC_UIController : MonoBehaviour { }

namespace Firebase { }
namespace Firebase.Messaging { }
