/*
 * Adds no logic component; ShowWords passes the words string to Norvotor.App.ShowFlapWords.
 */
using UnityEngine;

public class FlapWordsView : Norvotor.View {
	public string words;

	public void ShowWords(){
		Norvotor.App.ShowFlapWords (words);
	}
}
