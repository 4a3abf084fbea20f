/*
 * When a Player-tagged collider enters this trigger outside test mode, hides this object, reports
 * victory through WelcomeSceneCtr.S and saves the pass flag.
 */
using UnityEngine;

public class GamePassCtr : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D c)
    {
        if(!StageDirector.S.test)
        {
            if (c.CompareTag("Player"))
            {
                gameObject.SetActive(false);
                WelcomeSceneCtr.S.GameVictory();

                PlayerDataManager.S.playerData.passFlag = true;
                PlayerDataManager.S.SavePlayerData();
            }
        }
    }
}
