/*
 * Exposes Play Games achievement and leaderboard identifiers as named string constants, so callers
 * refer to each one by name instead of repeating the raw value. Because they are const, each value
 * is compiled into the code that uses it, so a change here takes effect only after that code is
 * rebuilt. Renaming a constant breaks every caller that refers to it.
 */
using UnityEngine;

// This class contains the IDs for achievements and
// leaderboards.

public static class GPGSIds
{
    public const string achievement_lucky_win = "<ACHIEVEMENT_LUCKY_WIN_ID>";
    public const string achievement_killing_spree = "<ACHIEVEMENT_KILLING_SPREE_ID>";
    /// <summary>
    /// The only leaderboard identifier here; every other constant is an achievement.
    /// </summary>
    public const string leaderboard_kills = "<LEADERBOARD_KILLS_ID>";
    public const string achievement_real_hero = "<ACHIEVEMENT_REAL_HERO_ID>";
    /// <summary>
    /// Level achievements run from level 1 to level 24 but are declared out of numeric order, so
    /// find them by name, not by position in the file.
    /// </summary>
    public const string achievement_level_15 = "<ACHIEVEMENT_LEVEL_15_ID>";
    public const string achievement_level_10 = "<ACHIEVEMENT_LEVEL_10_ID>";
    public const string achievement_level_11 = "<ACHIEVEMENT_LEVEL_11_ID>";
    public const string achievement_level_12 = "<ACHIEVEMENT_LEVEL_12_ID>";
    public const string achievement_level_13 = "<ACHIEVEMENT_LEVEL_13_ID>";
    public const string achievement_level_14 = "<ACHIEVEMENT_LEVEL_14_ID>";
    /// <summary>
    /// Achievements not tied to a level number, such as this one, are mixed in among the level
    /// entries.
    /// </summary>
    public const string achievement_learner = "<ACHIEVEMENT_LEARNER_ID>";
    public const string achievement_level_16 = "<ACHIEVEMENT_LEVEL_16_ID>";
    public const string achievement_level_17 = "<ACHIEVEMENT_LEVEL_17_ID>";
    public const string achievement_level_18 = "<ACHIEVEMENT_LEVEL_18_ID>";
    public const string achievement_level_19 = "<ACHIEVEMENT_LEVEL_19_ID>";
    public const string achievement_level_1 = "<ACHIEVEMENT_LEVEL_1_ID>";
    public const string achievement_level_2 = "<ACHIEVEMENT_LEVEL_2_ID>";
    public const string achievement_level_3 = "<ACHIEVEMENT_LEVEL_3_ID>";
    public const string achievement_level_4 = "<ACHIEVEMENT_LEVEL_4_ID>";
    public const string achievement_level_5 = "<ACHIEVEMENT_LEVEL_5_ID>";
    public const string achievement_level_6 = "<ACHIEVEMENT_LEVEL_6_ID>";
    public const string achievement_level_7 = "<ACHIEVEMENT_LEVEL_7_ID>";
    public const string achievement_level_8 = "<ACHIEVEMENT_LEVEL_8_ID>";
    public const string achievement_level_9 = "<ACHIEVEMENT_LEVEL_9_ID>";
    public const string achievement_level_20 = "<ACHIEVEMENT_LEVEL_20_ID>";
    public const string achievement_level_21 = "<ACHIEVEMENT_LEVEL_21_ID>";
    public const string achievement_level_22 = "<ACHIEVEMENT_LEVEL_22_ID>";
    public const string achievement_level_23 = "<ACHIEVEMENT_LEVEL_23_ID>";
    public const string achievement_level_24 = "<ACHIEVEMENT_LEVEL_24_ID>";
}
