/*
 * Groups string identifiers as compile-time constants so callers can refer to them by name. The
 * names point to achievements for reaching 5, 10, 20, 50 and 100 floors and to one highscore
 * leaderboard.
 */
using UnityEngine;

public static class Constants {

    public const string achievement_reach_100_floors = "YOUR_ACHIEVEMENT_REACH_100_FLOORS_ID";
    public const string achievement_reach_5_floors = "YOUR_ACHIEVEMENT_REACH_5_FLOORS_ID";
    public const string achievement_reach_10_floors = "YOUR_ACHIEVEMENT_REACH_10_FLOORS_ID";
    public const string achievement_reach_20_floors = "YOUR_ACHIEVEMENT_REACH_20_FLOORS_ID";
    public const string leaderboard_highscores = "YOUR_LEADERBOARD_HIGHSCORES_ID";
    public const string achievement_reach_50_floors = "YOUR_ACHIEVEMENT_REACH_50_FLOORS_ID";
}
