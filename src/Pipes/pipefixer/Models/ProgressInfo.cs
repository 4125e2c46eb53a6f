/*
 * Declares ProgressInfo, an internal class with no state and an empty constructor.
 */
namespace VelveLor.Pipes.pipefixer.Models
{
    class ProgressInfo
    {
        public ProgressInfo()
        {
        }
    }
}
