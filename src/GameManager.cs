/*
 * Steps the game through the objects in AllStages, with LevelScore as the index of the active one,
 * and handles level complete, restart and interstitial ads. NextStage and NextStageCorontine fade
 * BlackPanel, swap the active stage and increment LevelScore; past the last stage the scene is
 * reloaded. Static fields carry state across that reload: Restart sends the next start to stage 6,
 * IsRefreshGame sends it to stage 1, and the sprite arrays keep choices made in earlier stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int LevelScore;
    public GameObject[] AllStages;
    public GameObject LevelCompliteWindow, GameOverWindow;
    public Animator BlackPanel;
    public GameObject Tutorial;
    [Space(20)]
    public Admob_Runner Admob;
    public GameObject WaitAdsPanel;
    public GameObject[] CakeBlock;
    bool CountAds;
    public static Color ColorTesto;
    /// <summary>
    /// Filled by DragAndDrop in stages 4 and 6, four sprites each.
    /// </summary>
    public static Sprite[] FormsForBaking = new Sprite[4];
    public static Sprite[] Cream = new Sprite[4];
    public static Sprite[] Candy = new Sprite[4];
    public static bool Restart, IsRefreshGame;

    void Start()
    {
        StartGameOver();
    }
    void Update()
    {
        // Keyboard shortcuts: D clears all PlayerPrefs, so the tutorial shows again on the next
        // start; N advances one stage.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            print("Delete all data");
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            StartCoroutine(NextStageCorontine(LevelScore, LevelScore + 1));
        }
    }

    public void NextStage()
    {
        // The coroutine reads CountAds before the toggle below runs. Example: with CountAds false,
        // the first call advances directly and the toggle makes it true; the next call, with an ad
        // loaded, shows the ad instead of advancing.
        if (Admob_Runner.InterstitialIsLoaded)
        {
            StartCoroutine(IsLoadAdInterstitial());
        }
        else
        {
            StartCoroutine(NextStageCorontine(LevelScore, LevelScore + 1));
        }
        CountAds = !CountAds;
    }

    void StartGameOver()
    {
        // A restart returns early, so neither the tutorial check nor the refresh jump applies.
        if (Restart)
        {
            AllStages[0].SetActive(false);
            AllStages[6].SetActive(true);
            LevelScore = 6;
            Restart = false;
            return;
        }else if (PlayerPrefs.HasKey("FirstStart"))
        {
            Tutorial.SetActive(false);
        }
        else
        {
            Tutorial.SetActive(true);
        }
        // After a full run, the reloaded scene skips index 0 and starts at stage 1.
        if (IsRefreshGame)
        {
            AllStages[0].SetActive(false);
            AllStages[1].SetActive(true);
            LevelScore = 1;
        }
    }

    IEnumerator IsLoadAdInterstitial()
    {
        if (CountAds)
        {
            BlackPanel.Play("Open");
            yield return new WaitForSeconds(0.25F);
            BlackPanel.Play("Close");
            WaitAdsPanel.SetActive(true);
            yield return new WaitForSeconds(0.5F);
            QAds.QuickAds.instance.ShowInterstitialAd();
        }
        else
        {
            StartCoroutine(NextStageCorontine(LevelScore, LevelScore + 1));
        }
    }

    public IEnumerator NextStageCorontine(int oldStage, int newStage)
    {
        WaitAdsPanel.SetActive(false);
        BlackPanel.Play("Open");
        yield return new WaitForSeconds(.25f);
        if (LevelCompliteWindow.activeSelf)
        {
            LevelCompliteWindow.SetActive(false);
        }
        // Stages are swapped while LevelScore is below 8. With LevelScore at 7, newStage is 8, so
        // AllStages needs at least nine entries.
        if (LevelScore < 8)
        {
            AllStages[oldStage].SetActive(false);
            AllStages[newStage].SetActive(true);
            BlackPanel.Play("Close");
            LevelScore += 1;
        }
        else
        {
            // LoadScene takes effect on a later frame, so the lines after it still run and set the
            // flags that StartGameOver reads after the reload.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            PlayerPrefs.SetInt("FirstStart", 1);
            if (!IsRefreshGame)
            {
                IsRefreshGame = true;
            }
        }
    }

    public void LevelComplite()
    {
        LevelCompliteWindow.SetActive(true);
        LevelCompliteWindow.GetComponent<Animator>().Play("Open");
        print("Level complite");
        QAds.QuickAds.instance.ShowInterstitialAd();
        QAds.QuickAds.instance.Initialize();
    }

    public void GameOverRestart()
    {
        StartCoroutine(GameOver());
    }

    IEnumerator GameOver()
    {
        BlackPanel.Play("Open");
        // Set before reloading so StartGameOver opens stage 6.
        Restart = true;
        yield return new WaitForSeconds(.25f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
