/*
 * Static helpers: a lazily created shared SKRandom, and Now, which returns Time.time, the seconds
 * since the game started.
 */
using UnityEngine;

public class SKUtils{

    private static SKRandom _random;

    public static SKRandom random
    {
        get
        {
            if(_random == null) {
                _random = new SKRandom();
            }
            return _random;
        }
    }

    public static float Now()
    {
        return Time.time;
    }
}
