/*
 * Runs the decoration step. Arrow buttons cycle first a cream carousel (stage 0), then a candy
 * carousel (stage 1), and NextStage moves from cream to candy and then reports the level complete.
 * The chosen indices are kept in the public numberCream and numberCandy fields. Start applies the
 * mould sprites stored in GameManager.FormsForBaking.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage6 : MonoBehaviour
{
    public Sprite[] AllCreamSprite;
    public Sprite[] AllCandySprite;
    public Sprite[] AllCandyForCreamSprite;
    public Image CreamObjImage;
    public Image CandyObjImage;
    public int stage = 0;

    public Image[] FormsForBaking;

    [Space(20)]
    public GameObject[] TutorialObj;
    public int numberCream;
    public int numberCandy;

    /// <summary>
    /// 0.3 s debounce shared by both carousels; it also blocks arrow presses for the first 0.3 s.
    /// </summary>
    private float timer = .3f;

    void Start()
    {
        if (TutorialObj[0].transform.parent.parent.gameObject.activeInHierarchy)
        {
            TutorialObj[0].SetActive(true);
        }

        for (int i = 0; i < FormsForBaking.Length; i++)
        {
            FormsForBaking[i].sprite = GameManager.FormsForBaking[i];
        }
    }

    void Update()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
    }

    public void ArrowManager(string _type)
    {
        if (timer > 0)
        {
            return;
        }

        switch (_type)
        {
            case "Right":
                // The stage decides which carousel the arrows drive: cream at 0, candy afterwards.
                if (stage == 0)
                {
                    CreamObjImage.GetComponent<Animator>().Play("Change fruit");
                    numberCream++;
                    // Wraps forward. With four creams, index 3 becomes 4 and resets to 0; moving
                    // left from 0 wraps to the last index.
                    if (numberCream > AllCreamSprite.Length - 1)
                    {
                        numberCream = 0;
                    }
                    CreamObjImage.sprite = AllCreamSprite[numberCream];
                    timer = 0.3f;
                }
                else
                {
                    CandyObjImage.GetComponent<Animator>().Play("Change fruit");
                    numberCandy++;
                    if (numberCandy > AllCandySprite.Length - 1)
                    {
                        numberCandy = 0;
                    }
                    CandyObjImage.sprite = AllCandySprite[numberCandy];
                    timer = 0.3f;
                }
                break;
            case "Left":
                if (stage == 0)
                {
                    CreamObjImage.GetComponent<Animator>().Play("Change fruit");
                    numberCream--;
                    if (numberCream < 0)
                    {
                        numberCream = AllCreamSprite.Length - 1;
                    }
                    CreamObjImage.sprite = AllCreamSprite[numberCream];
                    timer = 0.3f;
                }
                else
                {
                    CandyObjImage.GetComponent<Animator>().Play("Change fruit");
                    numberCandy--;
                    if (numberCandy < 0)
                    {
                        numberCandy = AllCandySprite.Length - 1;
                    }
                    CandyObjImage.sprite = AllCandySprite[numberCandy];
                    timer = 0.3f;
                }
                break;
        }
    }

    public void NextStage()
    {
        switch (stage)
        {
            case 0:
                CreamObjImage.gameObject.SetActive(false);
                CandyObjImage.gameObject.SetActive(true);
                // The same first hint object is shown again for the candy pass.
                TutorialObj[0].SetActive(true);
                stage = 1;
                break;

            case 1:
                // Stage stays 1, so every later press calls LevelComplite again.
                FindObjectOfType<GameManager>().LevelComplite();
                break;
        }
    }
}
