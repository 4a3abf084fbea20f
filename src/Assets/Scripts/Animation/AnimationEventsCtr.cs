/*
 * Sets the local height of the child named Crown, and puts the child named SunGlasses at a fixed
 * height for one particular value.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationEventsCtr : MonoBehaviour
{
    public void ChangePlayerCrownPos(float posY)
    {
        transform.Find("Crown").localPosition = new Vector3(transform.Find("Crown").localPosition.x, posY, 0);
        // Only an argument of exactly 0.7f also moves SunGlasses, to local y 0.37.
        if(posY==0.7f)
        {
            transform.Find("SunGlasses").localPosition = new Vector3(transform.Find("SunGlasses").localPosition.x, 0.37f, 0);
        }
    }
}
