/*
 * Drives one button on the level-select grid. Start styles it as locked or open, writes the level
 * number as two digits and lights the star count saved under "Star" plus the level number. A click
 * on an unlocked item loads the scene named after that number one second later.
 */
using System.Collections;
using UnityEngine;

public class ItemLevel : MonoBehaviour
{
    public int idxLevel;
    public bool isLockLevel = false;
    public UILabel lblNumber;
    public GameObject spriteLock;

    public Color colorLock;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    bool isLoadingLevel = false;

    void Start()
    {
        UISprite spriteBg = gameObject.GetComponent<UISprite>();
        if (isLockLevel)
        {
            spriteLock.SetActive(true);
            spriteBg.color = colorLock;
            lblNumber.color = colorLock;
        }
        else
        {
            spriteLock.SetActive(false);
        }
        // Pads single digits, so 7 becomes "07" while 12 stays "12".
        if (idxLevel < 10)
            lblNumber.text = "0" + idxLevel;
        else
            lblNumber.text = "" + idxLevel;
        ShowStar();
    }

    void ShowStar()
    {
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        string key = "Star" + idxLevel;
        // With no saved count, all three stars stay hidden.
        if (!PlayerPrefs.HasKey(key))
            return;
        var starNum = PlayerPrefs.GetInt(key);
        if (starNum == 1)
            star1.SetActive(true);
        else if (starNum == 2)
        {
            star1.SetActive(true);
            star2.SetActive(true);
        }
        else if (starNum == 3)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
    }

    public void ClickLevelItem()
    {
        // Locked items ignore clicks entirely.
        if (isLockLevel)
            return;
        // Stops a second click from starting another load during the one-second wait.
        if (isLoadingLevel)
            return;
        StartCoroutine (ActionLoadLevel ());
    }

    public IEnumerator ActionLoadLevel()
    {
        isLoadingLevel = true;
        yield return new WaitForSeconds(1);
        Application.LoadLevel("" + idxLevel);
        isLoadingLevel = false;
    }
}
