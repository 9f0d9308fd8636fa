using FullSerializer;

namespace Norvotor
{
    /// <summary>
    /// Screen navigation for the ActivityStack: Push opens a screen, Pop closes n screens, LoadLevel
    /// empties the stack and switches to the scene of that name.
    /// </summary>
    public static class ActivityActionsCreator
    {
        public static void Push(string name, fsData props)
        {
            App.dispatcher.Dispatch(ActionType.ROUTE_PUSH, new ActivityRequest(name, props));
        }

        public static void Pop(int n)
        {
            App.dispatcher.Dispatch(ActionType.ROUTE_POP, new ActivityPopRequest(n));
        }

        public static void LoadLevel(string name, fsData props)
        {
            App.dispatcher.Dispatch(ActionType.ROUTE_LOAD_LEVEL, new ActivityRequest(name, props));
        }
    }
}
