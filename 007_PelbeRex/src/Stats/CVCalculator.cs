/*
 * Declares an internal class with only an empty constructor and no behavior.
 */
namespace PelbeRex.Stats
{
    class CVCalculator
    {
        public CVCalculator()
        {

        }
    }
}
