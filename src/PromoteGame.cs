/*
 * Counts launches in PlayerPrefs and shows promotedGame on every third launch until finishRevire
 * sets openedGamex.
 */
using UnityEngine;
public class PromoteGame : MonoBehaviour
{

    public GameObject promotedGame;

    void Start()
    {
        PlayerPrefs.SetInt("openedGame", PlayerPrefs.GetInt("openedGame", 0) + 1);
        if (PlayerPrefs.GetInt("openedGamex", 0) == 0)
        {
            // Counts 3, 6, 9 pass.
            if (PlayerPrefs.GetInt("openedGame", 0) % 3 == 0)
            {
                promotedGame.SetActive(true);
            }
        }
    }

    public void finishRevire()
    {
        PlayerPrefs.SetInt("openedGamex", 1);
    }
}
