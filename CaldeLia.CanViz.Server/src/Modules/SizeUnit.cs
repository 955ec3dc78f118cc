/*
 * Size units in ascending order, from B as zero to TB as four.
 */
namespace CaldeLia.CanViz.Server.Modules {
    public enum SizeUnit {
        B,
        KB,
        MB,
        GB,
        TB
    }
}
