/*
 * Persistent singleton that fades a black full-screen Image. On fades from clear to black. Off
 * fades from 70% black to clear and then disables the image. OnAndOff fades in, calls BackToMenu,
 * then fades out.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenMask : MonoBehaviour
{
    public static FullScreenMask S { get; private set; }
    public Image image;
    private void Awake()
    {
        if (S == null)
        {
            S = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    public void On()
    {
        image.enabled = true;
        image.color = new Color(0, 0, 0, 0);
        // SetUpdate(true) lets the tween ignore Time.timeScale.
        image.DOColor(Color.black, 0.7f).SetUpdate(true);
    }

    public void Off()
    {
        image.enabled = true;
        image.color = new Color(0, 0, 0, 0.7f);        
        image.DOColor(new Color(0, 0, 0, 0), 0.7f).OnComplete(()=> { image.enabled = false; }).SetUpdate(true);
    }

    public IEnumerator OnAndOff()
    {
        image.enabled = true;
        image.color = new Color(0, 0, 0, 0);
        image.DOColor(Color.black, 0.7f).SetUpdate(true);
        
        // Must be started with StartCoroutine; WaitForSeconds counts scaled time, unlike the
        // tweens.
        yield return new WaitForSeconds(0.7f);
        WelcomeSceneCtr.S.BackToMenu();
        
        image.enabled = true;
        image.color = new Color(0, 0, 0, 0.7f);
        // Unlike Off, this leaves the image enabled afterwards.
        image.DOColor(new Color(0, 0, 0, 0), 0.7f).SetUpdate(true); 
    }
}
