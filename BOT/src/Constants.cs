namespace ZentaVex.Mediascape.Recover.BackOnTrack
{
    public static class Constants
    {
        public const int MAX_SOURCE_DESCRIPTION_LEN = 50;
    }

    /// <summary>
    /// How a System Rollback restore point was made (irPointInfo.irStateType).
    /// </summary>
    public enum IRSavePointType
    {
        manual,
        automatic,
        beforerestore,
        beforeundo
    }
}
