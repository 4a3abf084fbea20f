/*
 * Persistent singleton that spawns dialog bubbles as children of a speaking object. A size code
 * picks the prefab, DialogBhr receives the text, flip and offset, and each bubble is recorded in a
 * list. ShowDialog clears the recorded bubbles first, while ShowDialogAddMode stacks bubbles until
 * CleanDialogs destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    public GameObject prefabDialogBox1;
    public GameObject prefabDialogBox2;
    public GameObject prefabDialogBox3;
    public GameObject prefabDialogBox4;
    public GameObject prefabDialogBox5;
    public GameObject prefabDialogBox6;
    public GameObject prefabDialogBox7;
    public GameObject prefabDialogBox42;
    public GameObject prefabDialogBox52;
    public GameObject prefabDialogBox62;
    public GameObject prefabDialogBox72;
    /// <summary>
    /// The first instance to wake claims S, and any later one destroys itself.
    /// </summary>
    public static DialogManager S { get; private set; }
    private List<GameObject> m_DialogList;

    private void Awake()
    {
        if (S == null)
        {
            S = this;
            // Created only on the surviving instance.
            m_DialogList = new List<GameObject>();
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }
    
    // length为要显示的文本格数
    public void ShowDialog(string text, int length, bool flip, GameObject owner, Vector3 ownerOffset)
    {
        // After this call the list holds just the new bubble.
        CleanDialogs();
        ShowDialogAddMode(text, length, flip, owner, ownerOffset);
    }

    public void CleanDialogs()
    {
        for (int i = 0; i < m_DialogList.Count; i++)
        {
            // Destroy takes effect later in the frame, while the list is emptied at once.
            Destroy(m_DialogList[i]);
        }
        m_DialogList.Clear();
    }

    public void ShowDialogAddMode(string text, int length, bool flip, GameObject owner, Vector3 ownerOffset)
    {
        GameObject go = null;
        // Callers must pass one of these codes, because no default case assigns a prefab.
        switch(length)
        {
            case 1:
                go = Instantiate(prefabDialogBox1, owner.transform);
                break;
            case 2:
                go = Instantiate(prefabDialogBox2, owner.transform);
                break;
            case 3:
                go = Instantiate(prefabDialogBox3, owner.transform);
                break;
            case 4:
                go = Instantiate(prefabDialogBox4, owner.transform);
                break;
            case 5:
                go = Instantiate(prefabDialogBox5, owner.transform);
                break;
            case 6:
                go = Instantiate(prefabDialogBox6, owner.transform);
                break;
            case 7:
                go = Instantiate(prefabDialogBox7, owner.transform);
                break;
            case 42:
                go = Instantiate(prefabDialogBox42, owner.transform);
                break;
            case 52:
                go = Instantiate(prefabDialogBox52, owner.transform);
                break;
            case 62:
                go = Instantiate(prefabDialogBox62, owner.transform);
                break;
            case 72:
                go = Instantiate(prefabDialogBox72, owner.transform);
                break;
        }

        DialogBhr dialog = go.GetComponent<DialogBhr>();
        dialog.SetText(text);
        dialog.Flip = flip;
        // Set in the owner's local space, so (0, 1.5, 0) sits 1.5 units above the owner's origin.
        dialog.transform.localPosition = ownerOffset;
        m_DialogList.Add(go);
    }
}
