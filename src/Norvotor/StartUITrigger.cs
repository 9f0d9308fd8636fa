/*
 * Runs the onStart delegate list once, from Unity's Start, through Perform.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
public class StartUITrigger : MonoBehaviour, ICommand {
	
	public List<EventDelegate> onStart;

	public void Perform(){
		EventDelegate.Execute (onStart);
	}
	void Start(){
		Perform ();
	}
}

}
