/*
 * Pump models a file can come from, with implicit values running from ThopazPlus = 0 to Generic =
 * 4.
 */
namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public enum PumpType
    {
        ThopazPlus,
        Thopaz,
        Avance,
        Liberty,
        Generic
    }
}
