/*
 * Handles a bean gain. PlayPowerEffect first calls JumperBhr.S.Save with "bean" and num, then
 * passes the shared layout, timing and curve settings to UIEffectCtr.CreateEffect with the prefab
 * matching beanType. OnFinish and OnAllFinish are passed as callbacks and do nothing.
 */
using UnityEngine;

public class BeanEffectCtr : MonoBehaviour
{
    public static BeanEffectCtr S { get; private set; }

    /// <summary>
    /// Later instances are not destroyed here; S simply keeps pointing at the first one.
    /// </summary>
    private void Awake()
    {
        if (S == null)
        {
            S = this;
        }
    }

    public void PlayPowerEffect()
    {
        JumperBhr.S.Save("bean", num);
        // A beanType outside these three cases starts no effect, though the save above has already
        // run.
        switch (beanType)
        {
            case BeanType.Copper:
                UIEffectCtr.CreateEffect(parents, vec3, target, prefab1, count, time1, time2, waitTime1, waitTime2, curve1, curve2, radius,OnFinish,OnAllFinish);
                break;
            case BeanType.Sliver:
                UIEffectCtr.CreateEffect(parents, vec3, target, prefab2, count, time1, time2, waitTime1, waitTime2, curve1, curve2, radius, OnFinish, OnAllFinish);
                break;
            case BeanType.Gold:
                UIEffectCtr.CreateEffect(parents, vec3, target, prefab3, count, time1, time2, waitTime1, waitTime2, curve1, curve2, radius, OnFinish, OnAllFinish);
                break;
        }
    }

    public void OnFinish()
    {
        
    }

    public void OnAllFinish()
    {
        
    }

    public Transform target;
    public Transform parents;
    public Transform prefab1;
    public Transform prefab2;
    public Transform prefab3;
    public BeanType beanType;
    public int num;
    public int count;
    public float time1;
    public float time2;
    public float waitTime1;
    public float waitTime2;
    public float radius;
    public AnimationCurve curve1;
    public AnimationCurve curve2;
    public Vector3 vec3;
}
