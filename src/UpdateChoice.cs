/*
 * Gives three answers to an update offer: install it, postpone it, or skip it.
 */
namespace VelveLor
{
    public enum UpdateChoice
    {
        Install,
        Later,
        Skip
    }
}
