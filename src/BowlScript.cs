/*
 * Drives the bowl's dice and balance label: showDices reveals every die and shows the stored coin
 * total, hideDices hides them and plays the shake sound, and Shake starts the camera shake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowlScript : MonoBehaviour {
    public PerlinShake PerlinShake;
    public GameObject[] Dices;
    public Text textBalance;
    public HTSound sound;
    public void showDices()
    {
		foreach (GameObject dice in Dices) 
		{
			dice.SetActive(true);
		}
		textBalance.text = string.Empty + PlayerInfos.TOTAL_COIN + "k";
    }
    public void hideDices()
    {
		foreach (GameObject dice in Dices) 
		{
			dice.SetActive(false);
		}
        sound.playShake();
    }
	public void Shake()
	{
		PerlinShake.PlayShake();
	}
}
