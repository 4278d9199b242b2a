/*
 * Writes a message to the shared log at INFO level.
 */
namespace WordCount.Tools
{
    public static class CommonHelper
    {
        public static void AddLog(string msg)
        {
            Log.getInstance().record(msg);
        }
    }
}
