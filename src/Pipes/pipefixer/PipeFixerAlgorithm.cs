/*
 * Declares PipeFixerAlgorithm, an internal class with only a parameterless empty constructor.
 */
namespace VelveLor.Pipes.pipefixer
{
    class PipeFixerAlgorithm
    {
        public PipeFixerAlgorithm(
           
           ) {

        }
    }
}
