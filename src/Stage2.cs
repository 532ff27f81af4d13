/*
 * Runs the dough-stirring step. NextStage shows the mixer and a fully transparent dough image.
 * Update then makes the mixer follow the held pointer, and while the mixer is within 2 world units
 * of centrPlate it fades the dough toward opaque white and keeps the mixer sound playing. When the
 * dough alpha reaches 0.95, the level is reported complete and the mixer is hidden, so Update does
 * nothing from then on.
 */
using UnityEngine;

public class Stage2 : MonoBehaviour
{
    public GameObject[] ingridients;
    [Space(20)]
    public GameObject[] tutorialObj;
    private Vector2 oldPosMixer;



    public Transform centrPlate;
    public RuntimeAnimatorController ObjAnimController;

    public GameObject ShadowsTesto;
    public GameObject testoObj;
    public GameObject Mixer;
    private AudioSource MixerSound;

    public int score;

    void Start()
    {
        MixerSound = Mixer.GetComponent<AudioSource>();

        // Tutorial hints are shown only when their grandparent container is active in the
        // hierarchy.
        if (tutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            tutorialObj[0].SetActive(true);   
        }
    }

    void Update()
    {
        if (Mixer.activeSelf)
        {
            if (Input.GetMouseButton(0))
            {
                Mixer.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);

                if (Vector2.Distance(Mixer.transform.position, centrPlate.position) < 2)
                {
                    // Lerping by deltaTime × 0.5 each frame makes alpha grow roughly as 1 −
                    // e^(−0.5t). About 0.86 s of stirring passes 0.35 and hides the second hint,
                    // and about 6 s passes 0.95.
                    testoObj.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(testoObj.GetComponent<UnityEngine.UI.Image>().color, Color.white, Time.deltaTime * .5f);

                    if (!MixerSound.isPlaying)
                    {
                        MixerSound.Play();
                    }
                }
            }
            else if (MixerSound.isPlaying)
            {
                MixerSound.Stop();
            }

            if (testoObj.GetComponent<UnityEngine.UI.Image>().color.a >= 0.95f)
            {
                FindObjectOfType<GameManager>().LevelComplite();
                Mixer.SetActive(false);
            }
            else if(testoObj.GetComponent<UnityEngine.UI.Image>().color.a >= 0.35f)
            {
                tutorialObj[1].SetActive(false);
            }
        }
    }

    public void NextStage()
    {
        Mixer.SetActive(true);

        testoObj.SetActive(true);
        // Resetting alpha to 0 makes the thresholds in Update count from an empty bowl rather than
        // from any earlier colour.
        testoObj.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

        if (tutorialObj[1].transform.parent.parent.gameObject.activeInHierarchy)
        {
            tutorialObj[1].SetActive(true);
        }
    }
}
