namespace EduUtils.GameUtil
{
    /// <summary>
    /// The difficulty chosen before a game starts: 0 easy, 1 hard.
    /// </summary>
    public static class DificultyLevel
    {
        public static int SelectedDifficulty;
    }
}
