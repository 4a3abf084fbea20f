using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public int currentStageIndex;
    public bool useTouchPad;
    public int hpCount;
    public int deathCount;
    public int playCount;
    public int starCount;
    public int beanCount;
    public int saveIndex;
    public bool passFlag;
    public bool crownFlag;
    public int guideIndex;
    public string levelStr;
    public bool musicToggle;
    public bool sfxToggle;
    public List<string> beanIDs;
}

public class PlayerDataManager : MonoBehaviour
{
    // Global Singleton instance
    public static PlayerDataManager S { get; private set; }

    public PlayerData playerData;

    void Awake()
    {
        // If there is no instance, set this as the instance
        if (S == null)
        {
            S = this;
            // Only the first instance loads saved data; later duplicates are destroyed without
            // loading.
            LoadPlayerData();
            // Make sure the instance is not destroyed when loading a new scene
            DontDestroyOnLoad(this.gameObject);
        }
        else // If an instance already exists, destroy this object
        {
            Destroy(this.gameObject);
        }

    }

    public void LoadPlayerData()
    {
        string json = PlayerPrefs.GetString("PlayerDataJson");
        // With no saved JSON, playerData keeps its inspector values.
        if (!string.IsNullOrEmpty(json))
        {
            playerData = JsonUtility.FromJson<PlayerData>(json);
        }
    }

    public void SavePlayerData()
    {
        string json = JsonUtility.ToJson(playerData);
        // This key must match the one read in LoadPlayerData.
        PlayerPrefs.SetString("PlayerDataJson", json);
    }
}
