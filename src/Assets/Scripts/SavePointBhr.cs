/*
 * Acts as a checkpoint inside a stage. The stage number is read from characters 5 to 7 of the
 * parent's name. On Start, a stage already reached shows the flag at its end point. On player
 * contact it saves progress, removes the stage one behind, loads the stage two ahead and plays the
 * flag sound once per instance. None of this runs in test mode.
 */
using UnityEngine;
using DG.Tweening;

public class SavePointBhr : MonoBehaviour
{
    public Transform flag;
    public Transform flagEndPoint;
    /// <summary>
    /// -1 leaves the background and music unchanged, -10 plays the victory music, and any other
    /// value picks a background and a bgms entry.
    /// </summary>
    public int SavePointIndex = -1;
    public bool sounds;
    public AudioClip flagSound;

    void Start()
    {
        if (StageDirector.S.test == false)
        {
            // For example, a parent named "Stage012m" gives Substring(5,3) = "012", which parses
            // to 12.
            var stageIndex = int.Parse(transform.parent.name.Substring(5, 3));
            if (stageIndex <= PlayerDataManager.S.playerData.currentStageIndex)
            {
                flag.position = flagEndPoint.position;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (StageDirector.S.test == false)
        {
            if (c.CompareTag("Player"))
            {
                var currentStageIndex = int.Parse(transform.parent.name.Substring(5, 3));
                Save(currentStageIndex);
                StageDirector.S.RemoveStage(currentStageIndex - 1);
                // LoadStage returns a stage that already exists, so touching the checkpoint again
                // does not duplicate stages.
                StageDirector.S.LoadStage(currentStageIndex + 2);
                if (!sounds)
                {
                    AudioManager.Instance.PlaySound(flagSound);
                    sounds = true;
                }
            }
        }
    }

    public void Save(int currentStageIndex)
    {
        if (StageDirector.S.test == false)
        {
            // Only a stage beyond the saved one updates progress, so going back to an earlier
            // checkpoint saves nothing.
            if (currentStageIndex > PlayerDataManager.S.playerData.currentStageIndex)
            {
                if (currentStageIndex == 0)
                {
                    WelcomeSceneCtr.S.SetGuideUI(false);
                }
                StageUI.S.levelName.text = transform.parent.GetComponent<StageBhr>().stageName;
                PlayerDataManager.S.playerData.levelStr = StageUI.S.levelName.text;
                // This first save stores levelStr. The full progress, including stage index and
                // reset playCount, is saved again below.
                PlayerDataManager.S.SavePlayerData();
                if (SavePointIndex != -1 && SavePointIndex != -10)
                {
                    GameBGCtr.S.ChangeGameBG(SavePointIndex);
                    PlayerDataManager.S.playerData.saveIndex = this.SavePointIndex;
                    AudioManager.Instance.PlayMusic(AudioManager.Instance.bgms[PlayerDataManager.S.playerData.saveIndex], 1f);
                }
                if (SavePointIndex == -10)
                {
                    AudioManager.Instance.PlayMusic(AudioManager.Instance.victoryMusic, 1f);
                    PlayerDataManager.S.playerData.saveIndex = this.SavePointIndex;
                }
                flag.DOMove(flagEndPoint.transform.position, 0.5f);                
                PlayerDataManager.S.playerData.currentStageIndex = currentStageIndex;
                PlayerDataManager.S.playerData.playCount = 0;                
                PlayerDataManager.S.SavePlayerData();
            }
        }
    }
}
