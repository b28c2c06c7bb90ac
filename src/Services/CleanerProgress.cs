/*
 * Plain holder for cleaner progress: files deleted, bytes freed, percentage and current task.
 */
namespace VelreNia.Services
{
    public class CleanerProgress
    {
        public int FilesDeleted { get; set; } = 0;
        public long BytesFreed { get; set; } = 0;
        public int Percentage { get; set; } = 0;
        public string CurrentTask { get; set; } = "";
    }
}
