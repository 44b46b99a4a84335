// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): nothing is sent; each call is logged on one line.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) { Debug.Log("Analytics.Event " + eventId); }
    }

    public static class GA
    {
        public static void Buy(string item, int amount, double price) { Debug.Log("GA.Buy " + item + " x" + amount + " " + price); }

        public static void Use(string item, int amount, double price) { Debug.Log("GA.Use " + item + " x" + amount + " " + price); }

        public static void ProfileSignIn(string userId) { Debug.Log("GA.ProfileSignIn " + userId); }

        public static void StartLevel(string level) { Debug.Log("GA.StartLevel " + level); }

        public static void FinishLevel(string level) { Debug.Log("GA.FinishLevel " + level); }
    }
}
