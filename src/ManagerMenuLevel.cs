/*
 * Builds the level-select menu, storing unlock progress (default level 1) and the level count,
 * adding a locked or unlocked button per level to a grid, then showing a banner ad.
 */
using UnityEngine;

public class ManagerMenuLevel : MonoBehaviour {
    
    public GameObject levelPrefab;

    public UIGrid gridUI;

    public int totalLevel = 50;

    // Use this for initialization
    void Start () {
        if (!PlayerPrefs.HasKey("UnlockLevel"))
        {
            PlayerPrefs.SetInt("UnlockLevel", 1);
        }
        PlayerPrefs.SetInt("TotalLevel",totalLevel);
        DrawLevel();
        GoogleMobileAdsScript.ShowBanner();
    }
  
    void DrawLevel()
    {
        int unlockLevel = PlayerPrefs.GetInt("UnlockLevel");
        for (int i = 0; i < totalLevel; i++)
        {
            GameObject levelChild = NGUITools.AddChild(gridUI.gameObject, levelPrefab);
            ItemLevel level = levelChild.GetComponent<ItemLevel>();
            level.idxLevel = i+1;
            // Buttons are numbered from 1, so with UnlockLevel 3, levels 1 to 3 open and level 4
            // onward stay locked.
            if (level.idxLevel <= unlockLevel)
            {
                level.isLockLevel = false;
            }
            else
            {
                level.isLockLevel = true;
            }
        }
        // Lays out the grid once, after every button has been added.
        gridUI.Reposition();
    }


}
