/*
 * Maps a PriorityTypes value to a process priority class by its position in a table, so the enum's
 * order and the array's order must stay aligned.
 */
using System.Diagnostics;

namespace EnvironmentVariables
{
    public enum PriorityTypes
    {
        THREAD_PRIORITY_BELOW_NORMAL,
        THREAD_PRIORITY_ABOVE_NORMAL,
        THREAD_PRIORITY_HIGHEST,
        HIGH_PRIORITY_CLASS,
        REALTIME_PRIORITY_CLASS
    }

    public static class IoPriority
    {
        /// <summary>
        /// Sets the priority class of this process.
        /// </summary>
        public static void SetPriority(PriorityTypes priority)
        {
            // THREAD_PRIORITY_HIGHEST and HIGH_PRIORITY_CLASS both map to High; e.g. value 2 picks
            // index 2.
            ProcessPriorityClass[] classes = { ProcessPriorityClass.BelowNormal, ProcessPriorityClass.AboveNormal, ProcessPriorityClass.High, ProcessPriorityClass.High, ProcessPriorityClass.RealTime };
            Process.GetCurrentProcess().PriorityClass = classes[(int)priority];
        }
    }
}
