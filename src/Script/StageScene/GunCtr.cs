/*
 * Shows the fire effect when FireFunction is called and reveals the sunglasses once, after that
 * particle system stops playing. The whole object hides every frame the saved pass flag is set.
 */
using UnityEngine;

public class GunCtr : MonoBehaviour
{
    public GameObject fireEffect;
    public GameObject sunglasses;
    private ParticleSystem particle;
    private bool showGlasses = true;

    private void Awake()
    {
        particle = fireEffect.GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (PlayerDataManager.S.playerData.passFlag)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (fireEffect.activeInHierarchy && !particle.isPlaying && showGlasses)
            {
                showGlasses = false;
                sunglasses.SetActive(true);
            }
        }
    }

    public void FireFunction()
    {
        fireEffect.SetActive(true);
    }
}
