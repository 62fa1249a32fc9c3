/*
 * Numbers the columns a process list can be sorted by; the values are not contiguous.
 */
namespace velvovo
{
    public enum prcListSorting
    {
        cpu = 2,
        file = 8,
        id = 0,
        mem = 5,
        name = 1,
        prio = 7
    }
}
