/*
 * Streams stages and runs the player's death and respawn. Stages are Resources/Stages prefabs
 * named StageNNNm, created on demand and placed at the previous stage's SavePoint height. On
 * death, time freezes, the player is destroyed, the screen is masked, stages are rebuilt from the
 * saved index and a new player is spawned. Test mode restores a backup of the single test stage
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StageDirector : MonoBehaviour
{
    public bool test;
    public Vector3 testStartPos;
    public GameObject testStage;
    public GameObject testStageBackup;
    public GameObject prefabDeathEffect;
    public GameObject prefabJumper;
    public Transform jumpInitPoint;
    private bool jumperDieFlag;
    /// <summary>
    /// StageBhr adds and removes its own entries, and RemoveAllStage walks this list.
    /// </summary>
    public List<int> loadedStageList = new List<int>();

    // 定义一个静态实例
    public static StageDirector S { get; private set; }

    private void Awake()
    {
        // 当这个脚本对象第一次被创建时执行
        S = this;
    }

    void OnDestroy()
    {
        // 当对象被销毁时清空静态实例
        S = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Without a player, this spawns one and builds the stages around the saved index.
        // Otherwise it only aligns the camera to the existing player.
        if (JumperBhr.S == null)
        {
            Instantiate(prefabJumper);
            LoadStagesAndSetup(PlayerDataManager.S.playerData.currentStageIndex);
        }
        else
        {
            StageCamera.S.transform.SetPositionY(JumperBhr.S.transform.position.y);
        }
    }

    public GameObject LoadStage(int index)
    {
        // An existing stage is returned unchanged; index 7 searches for "Stage007m". In test mode,
        // a stage that is missing yields null.
        var stage = GameObject.Find($"Stage{index:000}m");
        if (stage == null)
        {
            var prefab = Resources.Load<GameObject>($"Stages/Stage{index:000}m");
            if (test == false)
            {
                StartCoroutine(PreloadStageCoroutine(index));

                if (prefab != null)
                {
                    var preStage = GameObject.Find($"Stage{index-1:000}m");
                    if (preStage != null)
                    {
                        var savePointFlag = preStage.transform.Find("SavePoint");
                        var pos = savePointFlag.position;
                        // The new stage keeps the Y and Z of the previous stage's SavePoint, with
                        // X set to 0, so stages stack vertically.
                        pos.x = 0;
                        stage = Instantiate(prefab);                        
                        stage.transform.position = pos;
                    }
                    else
                    {
                        stage = Instantiate(prefab);
                    }
                    // This drops the "(Clone)" suffix so that later GameObject.Find calls, and the
                    // name parsing in StageBhr and SavePointBhr, match the stage.
                    stage.name = prefab.name;
                }
            }
        }
        return stage;
    }

    public IEnumerator PreloadStageCoroutine(int index)
    {
        yield return new WaitForSecondsRealtime(1f);

        // After one real-time second, this starts an async load of the following stage. The
        // request object is not kept.
        Resources.LoadAsync<GameObject>($"Stages/Stage{index + 1:000}m");
    }

    public void RemoveStage(int index)
    {
        var stage = GameObject.Find($"Stage{index:000}m");
        if (stage != null)
        {
            Destroy(stage);
        }
    }

    public void LoadStagesAndSetup(int stageIndex)
    {
        var current = LoadStage(stageIndex);
        LoadStage(stageIndex + 1);
        
        // Any saved index puts the player at that stage's SavePoint. Index -1 instead loads a
        // third stage and uses jumpInitPoint when it is set.
        if (stageIndex != -1)
        {
            var savePointFlag = current.transform.Find("SavePoint");
            var jumper = JumperBhr.S.transform;
            jumper.position = savePointFlag.position;
        }
        else
        {
            LoadStage(stageIndex + 2);
            if (jumpInitPoint != null)
            {
                var jumper = JumperBhr.S.transform;
                jumper.position = jumpInitPoint.position;
            }
        }

        StageCamera.S.transform.SetPositionY(JumperBhr.S.transform.position.y);
    }

    public void RemoveAllStage()
    {
        // Destroy takes effect at the end of the frame, so each StageBhr.OnDestroy removes its
        // entry after this loop has finished.
        for (int i = loadedStageList.Count - 1; i >= 0; i--)
        {
            RemoveStage(loadedStageList[i]);
        }
    }

    public void OnJumperDie()
    {
        // This makes sure only one death sequence runs at a time.
        if (jumperDieFlag == false)
        {
            jumperDieFlag = true;
            StartCoroutine(DieCoroutine());
        }
    }

    public IEnumerator DieCoroutine()
    {
        // With timeScale at 0, scaled waits stall, so every wait below uses real time.
        Time.timeScale = 0f;

        // If Save("play", 1) returns false, the sequence stops here: the player is kept and
        // timeScale stays 0.
        if (test == false && JumperBhr.S.Save("play", 1) == false)
        {
            jumperDieFlag = false;
            yield break;
        }

        yield return new WaitForSecondsRealtime(0.5f);
        Instantiate(prefabDeathEffect, JumperBhr.S.transform.position, Quaternion.identity);
        JumperBhr.S.PlaySetAudio(JumperBhr.S.dieAudio);
        Destroy(JumperBhr.S.gameObject);
        yield return new WaitForSecondsRealtime(1f);
        FullScreenMask.S.On();
        yield return new WaitForSecondsRealtime(1f);
        if (test == false)
        {
            RemoveAllStage();
        }
        else
        {
            Destroy(testStage);
        }
        // Destroyed stages are removed at the end of the frame. This wait lets their names
        // disappear before LoadStage searches by name.
        yield return new WaitForSecondsRealtime(0.1f);//wait a frame
        Instantiate(prefabJumper);
        PlayerDataManager.S.playerData.deathCount++;
        PlayerDataManager.S.SavePlayerData();
        JumperBhr.S.Save("hp", 1);
        if (test == false)
        {
            LoadStagesAndSetup(PlayerDataManager.S.playerData.currentStageIndex);
        }
        else
        {
            
            JumperBhr.S.transform.position = testStartPos;            
            // Activating the backup runs its StageBhr Start, which makes it the test stage and
            // clones a new backup for the next death.
            testStageBackup.SetActive(true);
        }
        FullScreenMask.S.Off();
        jumperDieFlag = false;
        Time.timeScale = 1f;
    }
}
