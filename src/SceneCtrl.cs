/*
 * Gives UI events ways to change scene: at once, after waitTime seconds, or to StartScene after
 * two seconds. Each entry point first calls PlayerCanvasController.CheckSceneName on the player
 * when one exists. ChangeScene is the common path. It stores the target in
 * AsyncLoader.sceneToLoad, switches the music and opens the LoadingScreen scene, which finishes
 * the load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneCtrl : MonoBehaviour
{
    public string waitSceneName;
    public string topicName;

    public float waitTime = 3f;

    public void Start()
    {
        if(Player.singleton != null)
             Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();
    }

    public void WaitAndChargeScene(bool useLoading)
    {
        // Both branches end in the same load of waitSceneName after waitTime seconds.
        if (useLoading)
        {
            if (Player.singleton != null)
                Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

            WaitAndChargeScene();
        }
        else
        {
            if (Player.singleton != null)
                Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

            StartCoroutine(StartScene(waitSceneName,waitTime));
        }
    }

    public void WaitAndChargeScene()
    {
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        StartCoroutine(StartScene(waitSceneName, waitTime));
    }

    public void ChangeScene(string sceneName)
    {
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        AsyncLoader.sceneToLoad = sceneName;
        SoundManager.Instance.ChangeMusic(sceneName);
        SceneManager.LoadScene("LoadingScreen");
    }

    public void LoadTower()
    {
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        // The topic is stored on the player singleton, and then waitSceneName loads at once
        // through the loading screen.
        Player.singleton.towerTopic = topicName;
        ChangeScene(waitSceneName);
    }

    IEnumerator StartScene(string sceneName, float time)
    {
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        yield return new WaitForSeconds(time);
        ChangeScene(sceneName);
    }

    public void WaitForStartScene()
    {
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        StartCoroutine(ChargeStartScene());
    }

    IEnumerator ChargeStartScene()
    {
        yield return new WaitForSeconds(2f);
        if (Player.singleton != null)
            Player.singleton.GetComponent<PlayerCanvasController>().CheckSceneName();

        // This path skips the loading screen and the music change.
        SceneManager.LoadScene("StartScene");
    }
}
