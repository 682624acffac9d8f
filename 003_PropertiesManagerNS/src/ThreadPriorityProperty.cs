/*
 * Enum setting for the application's priority, defaulting to THREAD_PRIORITY_BELOW_NORMAL. It
 * passes the chosen PriorityTypes value to IoPriority.SetPriority whenever the value is loaded
 * through parse or changed. The five offered values mix thread-priority and priority-class names,
 * in the order listed.
 */
using EnvironmentVariables;

namespace PropertiesManagerNS
{
    public class ThreadPriorityProperty : EnumProperty
    {
        public ThreadPriorityProperty(SoftwareVersionType version = SoftwareVersionType.Undefined, string sortingKey = null)
            : base(PriorityTypes.THREAD_PRIORITY_BELOW_NORMAL,
            "Process Priority", "Sets the priority level for the application.\nA higher thread priority will make the operating system to assign more CPU time to this program.",
            version, new object[]{
                PriorityTypes.THREAD_PRIORITY_BELOW_NORMAL,
                PriorityTypes.THREAD_PRIORITY_HIGHEST,
                PriorityTypes.THREAD_PRIORITY_ABOVE_NORMAL,
                PriorityTypes.HIGH_PRIORITY_CLASS,
                PriorityTypes.REALTIME_PRIORITY_CLASS
            }, sortingKey)
        {
            // The handler reads get() rather than e.value. For a vetoed change the stored value is
            // unchanged, so the current priority is applied again.
            this.ValueChanged += ThreadPriority_ValueChanged;
        }

        public override void parse(string code)
        {
            base.parse(code);
            updatePriority();
        }

        private void ThreadPriority_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            updatePriority();
        }

        /// <summary>
        /// Load and change both go through here, so they apply the priority the same way.
        /// </summary>
        private void updatePriority()
        {
            // update priority
            IoPriority.SetPriority((PriorityTypes)get());
        }
    }
}
