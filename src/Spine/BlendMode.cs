/*
 * Four blend modes with lowercase names and implicit values 0 to 3.
 */
namespace Spine {
    public enum BlendMode {
        normal,
        additive,
        multiply,
        screen
    }
}
