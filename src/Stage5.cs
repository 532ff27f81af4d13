/*
 * Runs the two-pass oven step as a state machine in stage. At 0, closing the door and pressing the
 * button starts a 4 s warm-up (stage 1). The warm-up ends itself once the heat reaches 1, or
 * earlier when the button is pressed after 0.7, and it then reopens the door (stage 2). Closing
 * the door again and pressing the button starts baking (stage 3). Baking must be stopped with the
 * button while the heat is between 0.35 and 0.7; otherwise the game-over window opens. Start tints
 * the dough images with GameManager.ColorTesto and applies the mould sprites from
 * GameManager.FormsForBaking.
 */
using UnityEngine;
using UnityEngine.UI;
using QAds;

public class Stage5 : MonoBehaviour
{
    public GameObject OpenedDoor;
    public GameObject ClosedDoor;

    public GameObject SmileHundle;
    public Slider HotIndicator;
    public Sprite[] SmileSprite;
    public Image HotImage;

    public GameObject MouldsTable;
    public GameObject MouldsTableMini;
    public Image[] Cupcakes;
    public Image[] CupcakesMaxi;
    public Image[] testo;
    public Image[] testoMaxi;
    public Image[] FormsForCaking;
    public Image[] FormsForCakingMaxi;

    public AudioSource MicrowaveSound;
    [Space(20)]
    public GameObject[] TutorialObj;

    /// <summary>
    /// 0 means waiting to close the door for warm-up, 1 means warming up, 2 means waiting to close
    /// the door for baking, and 3 means baking.
    /// </summary>
    public int stage = 0;
    /// <summary>
    /// Each DoorManager call consumes this flag. OnButton sets it again only just before it opens
    /// the door itself.
    /// </summary>
    public bool isReadyDoor = true;
    /// <summary>
    /// Heat level from 0 to 1, filled at 0.25 per second only while the door is closed in stage 1
    /// or 3, and reset to 0 when the warm-up ends.
    /// </summary>
    float HotIndicatorProgress;

    void Start()
    {
        OpenedDoor.SetActive(true);

        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }

        SmileHundle.SetActive(false);
        SmileHundle.GetComponent<UnityEngine.UI.Image>().sprite = SmileSprite[0];

        // Loops over testo.Length, so testoMaxi, both form arrays and GameManager.FormsForBaking
        // need at least that many entries.
        for (int i = 0; i < testo.Length; i++)
        {
            testo[i].color = GameManager.ColorTesto;
            testoMaxi[i].color = GameManager.ColorTesto;
            FormsForCaking[i].sprite = GameManager.FormsForBaking[i];
            FormsForCakingMaxi[i].sprite = GameManager.FormsForBaking[i];
        }
    }

    void Update()
    {
        Stage1();
        Stage3();
    }

    private void Stage1()
    {
        if (stage == 1 && ClosedDoor.activeSelf)
        {
            if (!SmileHundle.activeSelf)
            {
                SmileHundle.SetActive(true);
            }

            // The slider is set before the increment, so it shows the previous frame's heat.
            HotIndicator.value = HotIndicatorProgress;
            HotIndicatorProgress += Time.deltaTime * 0.25f;

            if (!MicrowaveSound.isPlaying)
            {
                MicrowaveSound.Play();
            }

            // 0.7 is reached after 2.8 s; from then on the button ends the warm-up.
            if (HotIndicatorProgress >= .7f)//smile_1
            {
                SmileHundle.GetComponent<Image>().sprite = SmileSprite[1];
                HotImage.color = Color.Lerp(HotImage.color, Color.white, Time.deltaTime * 2.5f);
            }
            // At 4 s the warm-up ends by itself through the stage 1 branch of OnButton, which is
            // guaranteed to pass because the heat is also at least 0.7.
            if (HotIndicatorProgress >= 1)
            {
                OnButton();
            }
        }
    }

    private void Stage3()
    {
        if (stage == 3 && ClosedDoor.activeSelf)
        {
            if (!SmileHundle.activeSelf)
            {
                SmileHundle.SetActive(true);
            }

            HotIndicator.value = HotIndicatorProgress;
            HotIndicatorProgress += Time.deltaTime * 0.25f;

            if (!MicrowaveSound.isPlaying)
            {
                MicrowaveSound.Play();
            }

            // Baking windows at 0.25 per second: under 1.4 s is underdone, 1.4–2.8 s is the window
            // where cupcakes turn white and the button succeeds, and beyond that they grey toward
            // burnt.
            if (HotIndicatorProgress < .35f)//smile_0
            {
                SmileHundle.GetComponent<UnityEngine.UI.Image>().sprite = SmileSprite[0];
            }
            else if (HotIndicatorProgress >= .35f && HotIndicatorProgress < .7f)//smile_1
            {
                SmileHundle.GetComponent<UnityEngine.UI.Image>().sprite = SmileSprite[1];

                TutorialObj[5].SetActive(true);

                for (int i = 0; i < Cupcakes.Length; i++)
                {
                    Cupcakes[i].color = Color.Lerp(Cupcakes[i].color, Color.white, Time.deltaTime * 2.5f);
                }
            }
            else
            {//smile_2
                SmileHundle.GetComponent<UnityEngine.UI.Image>().sprite = SmileSprite[2];

                for (int i = 0; i < Cupcakes.Length; i++)
                {
                    Cupcakes[i].color = Color.Lerp(Cupcakes[i].color, Color.gray, Time.deltaTime * 2.5f);
                }
            }

            // Stage stays 3 with the door closed, so once the heat hits 1 the game-over window is
            // set active again on every frame.
            if (HotIndicatorProgress >= 1)
            {
                FindObjectOfType<GameManager>().GameOverWindow.SetActive(true);

                if (MicrowaveSound.isPlaying)
                {
                    MicrowaveSound.Stop();
                }
            }
        }
    }

    public void DoorManager(string type)
    {
        if (!isReadyDoor)
        {
            return;
        }

        switch (type)
        {
            case "Open":
                ClosedDoor.SetActive(false);
                OpenedDoor.SetActive(true);
                OpenedDoor.GetComponent<AudioSource>().Play();
                break;
            case "Close":
                ClosedDoor.SetActive(true);
                OpenedDoor.SetActive(false);
                ClosedDoor.GetComponent<AudioSource>().Play();
                break;
        }

        isReadyDoor = false;
    }

    public void OnButton()
    {
        switch (stage)
        {
            case 0:
                // Stage 0 advances only once the door has been closed.
                if (!ClosedDoor.activeSelf)
                {
                    return;
                }
                else
                {
                    stage = 1;
                }
                break;
            case 1:
                // Pressing the button before the heat reaches 0.7 is ignored, and the warm-up
                // keeps running.
                if (HotIndicatorProgress >= .7f)
                {
                    SmileHundle.SetActive(false);
                    HotIndicatorProgress = 0;
                    isReadyDoor = true;
                    stage = 2;
                    DoorManager("Open");
                    TutorialObj[2].SetActive(true);

                    if (MicrowaveSound.isPlaying)
                    {
                        MicrowaveSound.Stop();
                    }
                }
                break;
            case 2:
                if (!ClosedDoor.activeSelf)
                {
                    return;
                }
                else
                {
                    stage = 3;
                }
                break;
            case 3:
                // On success the stage stays 3, but opening the door makes ClosedDoor inactive, so
                // Stage3 stops updating.
                if(HotIndicatorProgress >= .35f && HotIndicatorProgress < .7f)
                {
                    SmileHundle.SetActive(false);
                    isReadyDoor = true;
                    DoorManager("Open");
                    TutorialObj[6].SetActive(true);

                    if (MicrowaveSound.isPlaying)
                    {
                        MicrowaveSound.Stop();
                    }
                }
                else
                {
                    FindObjectOfType<GameManager>().GameOverWindow.SetActive(true);

                    if (MicrowaveSound.isPlaying)
                    {
                        MicrowaveSound.Stop();
                    }
                }
                break;
        }
    }
}
