using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
    public Text coinsText;

    void Start () {
        // The game can be left while paused or dead, with time stopped.
        Time.timeScale = 1;
        refreshCoins();
    }

    public void refreshCoins()
    {
        coinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }
}
