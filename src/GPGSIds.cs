/// <summary>
/// Holds compile-time string constants naming one leaderboard and three achievements, so callers
/// share one copy of each ID.
/// </summary>
public static class GPGSIds{
  public const string leaderboard_score = "YOUR_LEADERBOARD_SCORE_ID";
  public const string achievement_level_1 = "YOUR_ACHIEVEMENT_LEVEL_1_ID";
  public const string achievement_car_unlocked = "YOUR_ACHIEVEMENT_CAR_UNLOCKED_ID";
  public const string achievement_game_completed = "YOUR_ACHIEVEMENT_GAME_COMPLETED_ID";
}
