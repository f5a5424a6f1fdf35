/*
 * Counts unlocked bestiary entries once, at Start, and shows them as "unlocked/total", for example
 * "3/12".
 */
using UnityEngine;

public class MenuBestiaryTab : MonoBehaviour
{

    public UILabel progressLabel;

    void Start()
    {
        int total = Bestiary._beasts.Count;
        int current = 0;
        foreach (Bestiary.BeastData beast in Bestiary._beasts.Values)
        {
            if (beast.unlocked)
                current++;
        }

        progressLabel.text = current + "/" + total;
    }
	
}
