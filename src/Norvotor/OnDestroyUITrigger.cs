/*
 * Runs the onDestroy delegate list through Perform when Unity destroys this component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
public class OnDestroyUITrigger : MonoBehaviour, ICommand {

	public List<EventDelegate> onDestroy;

	public void Perform(){
		EventDelegate.Execute (onDestroy);
	}
	void OnDestroy(){
		Perform ();
	}
}

}
