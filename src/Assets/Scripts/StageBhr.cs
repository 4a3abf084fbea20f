/*
 * Adds this stage's number, parsed from characters 5 to 7 of its name, to StageDirector's loaded
 * list on Start, and removes it on destroy. In test mode it instead becomes the test stage and
 * keeps an inactive clone of itself as the respawn backup.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageBhr : MonoBehaviour
{
    public string stageName;

    private void Start()
    {
        // add stage load list 
        if (StageDirector.S.test)
        {
            StageDirector.S.testStage = gameObject;
            // The clone copies the stage as it stands at Start. StageDirector activates the clone
            // after a death.
            var copy = Instantiate(gameObject);
            copy.SetActive(false);
            StageDirector.S.testStageBackup = copy;
        }
        else
        {
            StageDirector.S.loadedStageList.Add(int.Parse(gameObject.name.Substring(5, 3)));
        }
    }

    private void OnDestroy()
    {
        // remove stage load list
        if (StageDirector.S != null && StageDirector.S.test == false)
        {
            StageDirector.S.loadedStageList.Remove(int.Parse(gameObject.name.Substring(5, 3)));
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(new Vector3(-5.4f, -100), new Vector3(-5.4f, 1000));
        Gizmos.DrawLine(new Vector3(5.4f, -100), new Vector3(5.4f, 1000));
        Gizmos.DrawWireSphere(Vector3.zero, 1);
    }
}
