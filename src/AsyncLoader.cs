/*
 * Shows a loading screen for the scene named in sceneToLoad. Once TriviaControl reports
 * escenaLista, it loads that scene in the background with activation held back and fills
 * loadingBar from the progress. It then enables the button whose ClickAndChange lets the scene
 * switch in. sceneToLoad must be set before this scene starts, as SceneCtrl.ChangeScene does.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class AsyncLoader : MonoBehaviour

{

    public static string sceneToLoad;
    AsyncOperation loading;
    public Image loadingBar;
    public Button submitBtn;
    public TextMeshProUGUI touchMsg;
    // Start is called before the first frame update
 

    void Start()
    {
        touchMsg.gameObject.SetActive(false);
        SetAndLoad();
    }

    public void SetAndLoad()
    {
        StartCoroutine(WaitToLoad());
    }

    IEnumerator WaitToLoad()
    {
        yield return new WaitUntil(()=>TriviaControl.singleton.escenaLista);
        loading = SceneManager.LoadSceneAsync(sceneToLoad);
        loading.allowSceneActivation = false;
        // While allowSceneActivation is off, Unity holds progress at 0.9 until activation is
        // allowed, so 0.9 marks the ready point.
        yield return new WaitUntil(()=>loading.progress >= 0.9f);
        touchMsg.gameObject.SetActive(true);
        submitBtn.interactable = true;
    }
    public void ClickAndChange()
    {
        loading.allowSceneActivation = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (loading != null)
        {
            // Scales progress so the held 0.9 fills the bar: 0.9 × 1.12 = 1.008, and fillAmount is
            // clamped to 1.
            loadingBar.fillAmount = loading.progress * 1.12f;
        }
    }
}
