/*
 * Three debug levels backed by implicit values 0, 1 and 2 in declared order.
 */
namespace PathologicalGames {
    public enum DEBUG_LEVELS { Off, Normal, High }
}
