/*
 * Collectible bean. When the Player enters its trigger, it plays its clip, passes its type, num,
 * count and position to BeanEffectCtr.S to play the effect, and deactivates itself. A bean with
 * num above 1 gets a GUID, which is added to the saved beanIDs on pickup. Start hides any bean
 * whose ID is already in that list.
 */
using UnityEngine;

public enum BeanType {Copper, Sliver, Gold};

[ExecuteInEditMode]
public class BeanBhr : MonoBehaviour
{

    public int num = 1;
    public int count = 1;
    public string beanID = "";
    public BeanType beanType;
    public AudioClip audioClip;
    #region Unity回调
    private void Start()
    {
        // Start also runs in the editor because of ExecuteInEditMode, so an empty beanID gets its
        // GUID there as well.
        if (num > 1)
        {
            if (beanID == "")
            {
                beanID = System.Guid.NewGuid().ToString();
            }
        }
        this.gameObject.SetActive(true);
        if (PlayerDataManager.S != null)
        {
            foreach (string id in PlayerDataManager.S.playerData.beanIDs)
            {
                if (id == beanID)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            AudioManager.Instance.PlaySound(audioClip);
            BeanEffectCtr.S.beanType = beanType;
            BeanEffectCtr.S.num = this.num;
            BeanEffectCtr.S.count = this.count;
            BeanEffectCtr.S.vec3 = this.transform.position;
            BeanEffectCtr.S.PlayPowerEffect();
            this.gameObject.SetActive(false);
            // A bean with num of 1 or less is never added to beanIDs by this class.
            if (num > 1)
            {
                PlayerDataManager.S.playerData.beanIDs.Add(beanID);
                PlayerDataManager.S.SavePlayerData();
            }
        }
    }
    


    #endregion
}
