/*
 * Callback signature receiving an int action code with untyped object data.
 */
namespace Norvotor {
    public delegate void DispatchCallback(int actionType, object data);
}
