namespace WordBoundPlay
{
    /// <summary>
    /// What the level-complete screen shows.
    /// </summary>
    public enum LevelCompleteUIType
    {
        GotRecord,
    }
}
