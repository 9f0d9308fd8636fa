/*
 * Perform pushes the named activity with props, and a non-null subActivityName replaces props with
 * a string fsData. With forceOnline set, it reports that the network is unreachable when offline
 * and pushes directly when already connected. Otherwise it shows loading, tries to synchronize,
 * and pushes only if that succeeds.
 */
using UnityEngine;
using FullSerializer;

namespace Norvotor {
  public class PushActivityCommand : MonoBehaviour, ICommand {
    public string activityName;
    public string subActivityName;

    public bool forceOnline;

    public fsData props = fsData.Null;
    private bool isConnecting;

    public void Perform() {
      if (subActivityName != null) {
        props = new fsData(subActivityName);
      }
      if (forceOnline) {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
          RPCHelpers.NotReachableCallback();
        }
        else if (!App.network.isConnected) {
          // isConnecting drops repeated calls while a synchronize is pending, and the callback
          // clears it whether or not the attempt succeeded.
          if (!isConnecting) {
            isConnecting = true;
            App.loadingView.SetLoading(true);
            App.eventHelper.TrySynchronize((success) => {
              if ( success ) {
                ActivityActionsCreator.Push(activityName, props);
              }
              else {
                RPCHelpers.NotReachableCallback();
              }
              isConnecting = false;
              App.loadingView.SetLoading(false);
            }, "Push" + activityName);
          }
        }
        else {
          ActivityActionsCreator.Push(activityName, props);
        }
      }
      else {
        ActivityActionsCreator.Push(activityName, props);
      }
    }
  }
}
