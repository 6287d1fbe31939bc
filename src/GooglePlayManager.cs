/*
 * Static registry for the platform's game services. Init fills two maps: one from achievement
 * names to achievement ID strings, and one from stage names to leaderboard ID strings. Three
 * static flags hold connection, reconnect and ads settings, which persist across scene loads
 * because they are static. The maps are null until Init runs. Each Init call builds fresh
 * dictionaries, so a second call replaces them rather than failing on duplicate keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GooglePlayManager {

    /// <summary>
    /// Starts false, and nothing in this class sets it.
    /// </summary>
    public static bool hasConnected = false;

    public static Dictionary<string, string> achivements;
    public static Dictionary<string, string> leaderboards;

    /// <summary>
    /// showAds and tryToReconnect both start true.
    /// </summary>
    public static bool showAds = true;
    public static bool tryToReconnect = true;

    /// <summary>
    /// Must run before either map is read, because both stay null until then.
    /// </summary>
    public static void Init()
    {
        InitAchivements();
        InitLeaderboards();
    }

    /// <summary>
    /// Five achievements: campaign completion and all stars, each for normal and hard mode, plus
    /// one all-stars entry with no mode.
    /// </summary>
    private static void InitAchivements()
    {
        achivements = new Dictionary<string, string>();
        achivements.Add("CampaignCompleteNormal", "ACHIEVEMENT_ID_CAMPAIGN_COMPLETE_NORMAL");
        achivements.Add("CampaignCompleteHard", "ACHIEVEMENT_ID_CAMPAIGN_COMPLETE_HARD");
        achivements.Add("AllStarsCollectedNormal", "ACHIEVEMENT_ID_ALL_STARS_NORMAL");
        achivements.Add("AllStarsCollectedHard", "ACHIEVEMENT_ID_ALL_STARS_HARD");
        achivements.Add("AllStarsCollected", "ACHIEVEMENT_ID_ALL_STARS");
    }

    /// <summary>
    /// 54 entries, two per stage for stages 1 to 27: "StageN" and "StageN_hard". The hard suffix
    /// matches the one GameManager adds to its save keys.
    /// </summary>
    private static void InitLeaderboards()
    {
        leaderboards = new Dictionary<string, string>();
        // These keys have no space after Stage, unlike the "Stage 5" style names GameManager
        // builds. A scene name needs its space removed before it can be looked up here.
        leaderboards.Add("Stage1", "LEADERBOARD_ID_STAGE1");
        leaderboards.Add("Stage1_hard", "LEADERBOARD_ID_STAGE1_HARD");
        leaderboards.Add("Stage2", "LEADERBOARD_ID_STAGE2");
        leaderboards.Add("Stage2_hard", "LEADERBOARD_ID_STAGE2_HARD");
        leaderboards.Add("Stage3", "LEADERBOARD_ID_STAGE3");
        leaderboards.Add("Stage3_hard", "LEADERBOARD_ID_STAGE3_HARD");
        leaderboards.Add("Stage4", "LEADERBOARD_ID_STAGE4");
        leaderboards.Add("Stage4_hard", "LEADERBOARD_ID_STAGE4_HARD");
        leaderboards.Add("Stage5", "LEADERBOARD_ID_STAGE5");
        leaderboards.Add("Stage5_hard", "LEADERBOARD_ID_STAGE5_HARD");
        leaderboards.Add("Stage6", "LEADERBOARD_ID_STAGE6");
        leaderboards.Add("Stage6_hard", "LEADERBOARD_ID_STAGE6_HARD");
        leaderboards.Add("Stage7", "LEADERBOARD_ID_STAGE7");
        leaderboards.Add("Stage7_hard", "LEADERBOARD_ID_STAGE7_HARD");
        leaderboards.Add("Stage8", "LEADERBOARD_ID_STAGE8");
        leaderboards.Add("Stage8_hard", "LEADERBOARD_ID_STAGE8_HARD");
        leaderboards.Add("Stage9", "LEADERBOARD_ID_STAGE9");
        leaderboards.Add("Stage9_hard", "LEADERBOARD_ID_STAGE9_HARD");
        leaderboards.Add("Stage10", "LEADERBOARD_ID_STAGE10");
        leaderboards.Add("Stage10_hard", "LEADERBOARD_ID_STAGE10_HARD");
        leaderboards.Add("Stage11", "LEADERBOARD_ID_STAGE11");
        leaderboards.Add("Stage11_hard", "LEADERBOARD_ID_STAGE11_HARD");
        leaderboards.Add("Stage12", "LEADERBOARD_ID_STAGE12");
        leaderboards.Add("Stage12_hard", "LEADERBOARD_ID_STAGE12_HARD");
        leaderboards.Add("Stage13", "LEADERBOARD_ID_STAGE13");
        leaderboards.Add("Stage13_hard", "LEADERBOARD_ID_STAGE13_HARD");
        leaderboards.Add("Stage14", "LEADERBOARD_ID_STAGE14");
        leaderboards.Add("Stage14_hard", "LEADERBOARD_ID_STAGE14_HARD");
        leaderboards.Add("Stage15", "LEADERBOARD_ID_STAGE15");
        leaderboards.Add("Stage15_hard", "LEADERBOARD_ID_STAGE15_HARD");
        leaderboards.Add("Stage16", "LEADERBOARD_ID_STAGE16");
        leaderboards.Add("Stage16_hard", "LEADERBOARD_ID_STAGE16_HARD");
        leaderboards.Add("Stage17", "LEADERBOARD_ID_STAGE17");
        leaderboards.Add("Stage17_hard", "LEADERBOARD_ID_STAGE17_HARD");
        leaderboards.Add("Stage18", "LEADERBOARD_ID_STAGE18");
        leaderboards.Add("Stage18_hard", "LEADERBOARD_ID_STAGE18_HARD");
        leaderboards.Add("Stage19", "LEADERBOARD_ID_STAGE19");
        leaderboards.Add("Stage19_hard", "LEADERBOARD_ID_STAGE19_HARD");
        leaderboards.Add("Stage20", "LEADERBOARD_ID_STAGE20");
        leaderboards.Add("Stage20_hard", "LEADERBOARD_ID_STAGE20_HARD");
        leaderboards.Add("Stage21", "LEADERBOARD_ID_STAGE21");
        leaderboards.Add("Stage21_hard", "LEADERBOARD_ID_STAGE21_HARD");
        leaderboards.Add("Stage22", "LEADERBOARD_ID_STAGE22");
        leaderboards.Add("Stage22_hard", "LEADERBOARD_ID_STAGE22_HARD");
        leaderboards.Add("Stage23", "LEADERBOARD_ID_STAGE23");
        leaderboards.Add("Stage23_hard", "LEADERBOARD_ID_STAGE23_HARD");
        leaderboards.Add("Stage24", "LEADERBOARD_ID_STAGE24");
        leaderboards.Add("Stage24_hard", "LEADERBOARD_ID_STAGE24_HARD");
        leaderboards.Add("Stage25", "LEADERBOARD_ID_STAGE25");
        leaderboards.Add("Stage25_hard", "LEADERBOARD_ID_STAGE25_HARD");
        leaderboards.Add("Stage26", "LEADERBOARD_ID_STAGE26");
        leaderboards.Add("Stage26_hard", "LEADERBOARD_ID_STAGE26_HARD");
        leaderboards.Add("Stage27", "LEADERBOARD_ID_STAGE27");
        leaderboards.Add("Stage27_hard", "LEADERBOARD_ID_STAGE27_HARD");
    }
}
