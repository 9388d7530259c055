/*
 * Writes a scoreboard row's name and kill count strings into its two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerElement : MonoBehaviour {
	public Text Name;
	public Text Kills;

	public void SetElement(string Name, string Kills){
		this.Name.text = Name;
		this.Kills.text = Kills;
	}
}
