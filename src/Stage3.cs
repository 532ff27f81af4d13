/*
 * Runs the flavour step. Arrow buttons cycle a fruit carousel, and ConfirmFruit shows the chosen
 * fruit, stores its colour in GameManager.ColorTesto for the later stages, and arms the mixer.
 * While the pointer is held, MixerManager drags the mixer, and any movement within 1.5 units of
 * the world origin tints the dough toward the fruit's colour and fades the fruit out. Once the
 * fruit is almost invisible, the level is reported complete. numberFruit indexes AllSpriteFruit,
 * Colors and SelectedFruit alike, so the last two need at least as many entries as the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage3 : MonoBehaviour
{
    public Sprite[] AllSpriteFruit;
    public GameObject[] SelectedFruit;
    public Image FruitObjImage;
    public GameObject MixerObj;
    public Image testo;
    public Color[] Colors;
    public Animator ShelfAnim;


    [Space(20)]
    public GameObject[] TutorialObj;

    private Vector2 oldPosMixer;
    private AudioSource MixerSound;
    private int numberFruit;
    /// <summary>
    /// Stays false until the confirm coroutine finishes, so mixing cannot start while the shelf and
    /// spawn animations are still running.
    /// </summary>
    private bool readyMixer;

    /// <summary>
    /// Debounce for the arrows. Starting at 0.3 also ignores arrow presses during the first 0.3 s
    /// of the stage.
    /// </summary>
    private float timer = .3f;

    void Start()
    {
        MixerSound = MixerObj.GetComponent<AudioSource>();

        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }
    }

    void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }

        MixerManager();
    }

    /// <summary>
    /// Only "Right" and "Left" change anything; any other string leaves the fruit and the debounce
    /// timer untouched.
    /// </summary>
    public void ArrowButton(string dir)
    {
        if (timer > 0)
        {
            return;
        }

        switch (dir)
        {
            case "Right":
                FruitObjImage.GetComponent<Animator>().Play("Change fruit");
                numberFruit++;
                // Wraps forward. With three sprites, index 2 becomes 3, which exceeds 2 and resets
                // to 0; "Left" from 0 likewise wraps to 2.
                if (numberFruit > AllSpriteFruit.Length - 1)
                {
                    numberFruit = 0;
                }
                FruitObjImage.sprite = AllSpriteFruit[numberFruit];
                timer = 0.3f;
                break;
            case "Left":
                FruitObjImage.GetComponent<Animator>().Play("Change fruit");
                numberFruit--;
                if (numberFruit < 0)
                {
                    numberFruit = AllSpriteFruit.Length - 1;
                }
                FruitObjImage.sprite = AllSpriteFruit[numberFruit];
                timer = 0.3f;
                break;
        }
    }

    private void MixerManager()
    {
        if (readyMixer)
        {
            if (Input.GetMouseButton(0))
            {
                MixerObj.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);

                // Mixing counts only near the world origin, not near any referenced object.
                if (Vector2.Distance(MixerObj.transform.position, Vector2.zero) < 1.5f)
                {
                    // Velocity since the last in-range frame. oldPosMixer is updated only inside
                    // the radius, so the first frame after re-entering registers as movement.
                    Vector2 mixerVelocity = ((Vector2)MixerObj.transform.position - oldPosMixer) / Time.deltaTime;
                    oldPosMixer = MixerObj.transform.position;

                    // Holding the mixer still inside the bowl stops both the sound and the colour
                    // progress.
                    if (mixerVelocity != Vector2.zero)
                    {
                        testo.color = Color.Lerp(testo.color, Colors[numberFruit], Time.deltaTime * .45f);
                        // The fruit fades by deltaTime × 0.45 per frame. From alpha 1 it drops
                        // below 0.75 after about 0.64 s of stirring, which hides the hint, and
                        // below 0.1 after about 5.1 s, which completes the level.
                        SelectedFruit[numberFruit].GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(SelectedFruit[numberFruit].GetComponent<UnityEngine.UI.Image>().color, new Color(1, 1, 1, 0), Time.deltaTime * .45f);

                        if (!MixerSound.isPlaying)
                        {
                            MixerSound.Play();
                        }
                    }
                    else if (MixerSound.isPlaying)
                    {
                        MixerSound.Stop();
                    }
                }
            }
            else if (MixerSound.isPlaying)
            {
                MixerSound.Stop();
            }

            if (SelectedFruit[numberFruit].GetComponent<UnityEngine.UI.Image>().color.a < .1f)
            {
                FindObjectOfType<GameManager>().LevelComplite();
                MixerObj.SetActive(false);
                // Clearing readyMixer alongside hiding the mixer ensures LevelComplite is called
                // only once.
                readyMixer = false;
            }
            else if(SelectedFruit[numberFruit].GetComponent<UnityEngine.UI.Image>().color.a < .75f)
            {
                TutorialObj[1].SetActive(false);
            }
        }
    }

    public void ConfirmFruit()
    {
        StartCoroutine(ChangeMiniStage());
    }

    IEnumerator ChangeMiniStage()
    {
        ShelfAnim.Play("Close");
        yield return new WaitForSeconds(0.5F);
        ShelfAnim.gameObject.SetActive(false);
        SelectedFruit[numberFruit].SetActive(true);
        SelectedFruit[numberFruit].GetComponent<Animator>().Play("Spawn");
        // Later stages read this static colour to tint the dough in the moulds and in the oven.
        GameManager.ColorTesto = Colors[numberFruit];

        MixerObj.SetActive(true);

        // Visibility is judged by the first hint's container, but it is the second hint that is
        // shown.
        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[1].SetActive(true);
        }

        yield return new WaitForSeconds(0.25F);
        // The Animator is stopped after the spawn animation has had 0.25 s, and only then is the
        // mixer armed.
        SelectedFruit[numberFruit].GetComponent<Animator>().enabled = false;

        readyMixer = true;
    }
}
