/*
 * Holds the shared static achievement tables: achievements maps each achievement ID to its last
 * known progress (0 to 100), and perfectLineDefs maps a count of consecutive perfect levels to the
 * achievement ID that count unlocks. Init builds both from scratch, so it must run before any
 * reader indexes them. IOSGameCenterManager calls it after a successful sign-in and then
 * overwrites the zeros with the server's progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsDATA
{
    /// <summary>
    /// Dictionary, kde Key je ID achievementu a value je jeho status.
    /// </summary>
    public static Dictionary<string, double> achievements;

	/// <summary>
    /// Dictionary pre definíciu achievementov.
    /// </summary>
    public static Dictionary<string, double> achievementDefs;

    /// <summary>
    /// Dictionary pre definíciu achievementov - za perfektné doteraz odohraté hry. Key = počet perfektných hier, Value = ID achievementu
    /// </summary>
    public static Dictionary<int, string> perfectLineDefs;

    /// <summary>
    /// Assigns new dictionaries to both fields. Any progress loaded earlier is dropped, so a second
    /// call puts every entry back to 0.
    /// </summary>
    public static void Init()
    {
        // Each ID starts at 0. Add throws on a duplicate key, so each ID may appear only once in
        // the list below.
        achievements = new Dictionary<string, double>();

		//########################## 1 .. 10 #####################
       	achievements.Add ("CgkI35TOgYIPEAIQAQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQAg", 0);
        achievements.Add ("CgkI35TOgYIPEAIQAw", 0);
        achievements.Add ("CgkI35TOgYIPEAIQBA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQBQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQBw", 0);
        achievements.Add ("CgkI35TOgYIPEAIQCA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQCQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQCg", 0);
        achievements.Add ("CgkI35TOgYIPEAIQCw", 0);

        //########################## 11 .. 20 ####################
        achievements.Add ("CgkI35TOgYIPEAIQDA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQGA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQGQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQGg", 0);
        achievements.Add ("CgkI35TOgYIPEAIQGw", 0);
        achievements.Add ("CgkI35TOgYIPEAIQDw", 0);
        achievements.Add ("CgkI35TOgYIPEAIQDQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQDg", 0);
        achievements.Add ("CgkI35TOgYIPEAIQEA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQEQ", 0);

		//########################## 20 .. 80 ####################
        achievements.Add ("CgkI35TOgYIPEAIQEg", 0);
        achievements.Add ("CgkI35TOgYIPEAIQEw", 0);
        achievements.Add ("CgkI35TOgYIPEAIQFA", 0);
        achievements.Add ("CgkI35TOgYIPEAIQFQ", 0);
        achievements.Add ("CgkI35TOgYIPEAIQFg", 0);


		//######################## PERFECT LINE DEFINITIONS #######
        perfectLineDefs = new Dictionary<int, string>();

        // Keys are matched by exact equality against the running streak. A streak of 4 unlocks
        // nothing, and a streak of 5 unlocks the second entry. Each ID here also has an entry in
        // achievements, so callers can index achievements with these values.
        perfectLineDefs.Add(3, "CgkI35TOgYIPEAIQDQ");
        perfectLineDefs.Add(5, "CgkI35TOgYIPEAIQDg");
        perfectLineDefs.Add(10, "CgkI35TOgYIPEAIQEA");
        perfectLineDefs.Add(15, "CgkI35TOgYIPEAIQEQ");
        perfectLineDefs.Add(20, "CgkI35TOgYIPEAIQEg");
        perfectLineDefs.Add(30, "CgkI35TOgYIPEAIQEw");
        perfectLineDefs.Add(40, "CgkI35TOgYIPEAIQFA");
        perfectLineDefs.Add(50, "CgkI35TOgYIPEAIQFQ");
        perfectLineDefs.Add(60, "CgkI35TOgYIPEAIQFg");
	}
}
