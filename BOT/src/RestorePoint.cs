/*
 * Plain data holder for one restore point: its date, description, backup type, state id and run
 * timestamp, all as settable properties.
 */
namespace BOT
{
    public class RestorePoint
    {
        public string PointDate { get; set; }

        public string Description { get; set; }

        public string BackupType { get; set; }

        public uint IRStateId { get; set; }

        public ulong RunTimeStamp { get; set; }

        public RestorePoint()
        {
        }
    }
}
