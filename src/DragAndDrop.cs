/*
 * Lets a UI item be dragged onto target slots and applies a per-stage rule when it is released.
 * DragObj builds a copy of the item (in stage 5 it clones a table from the scene), stores it in
 * obj and usually hides the source image. Update moves that copy to the pointer while the left
 * mouse button is held; on the release frame it checks the copy's distance to TargetDropObj and
 * either places it or discards it and restores the source. numberStage picks the case in both
 * methods. Successful drops change the scene's Stage1, Stage2, Stage4, Stage5 or Stage6 object,
 * write chosen sprites into GameManager's static arrays, or call GameManager.LevelComplite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class DragAndDrop : MonoBehaviour
{
    /// <summary>
    /// Selects the branch taken in both DragObj and Update. Only 1, 2, 4, 5 and 6 have cases, and
    /// DragObj builds nothing for other values, so Update never sees a dragged copy for them.
    /// </summary>
    public int numberStage;
    /// <summary>
    /// Drop slots. Stages 1, 2 and 5 test only element 0, while stages 4 and 6 pick whichever slot
    /// is nearest. An empty array turns every release into a rejected drop.
    /// </summary>
    public Transform[] TargetDropObj;
    public AudioSource SoundUpButton;
    /// <summary>
    /// Cached once in Init. Stage 6 instead reads the Image's sprite at the moment a drag starts.
    /// </summary>
    private Sprite mySprite;
    /// <summary>
    /// The dragged copy; while it is non-null, DragObj will not start another drag. After Destroy,
    /// Unity's overloaded null check reports it as null from the next frame, which is how most
    /// branches end a drag without assigning null.
    /// </summary>
    private GameObject obj;
    private Camera mainCam;
    private GameManager gManager;
    private Image myImage;

    private void Init()
    {
        mainCam = Camera.main;
        // Stage 5 drags a clone of a scene table rather than this Image, and stage 6 reads the
        // sprite afresh in DragObj, so neither uses the cached sprite.
        if (numberStage != 5 && numberStage != 6)
        {
            mySprite = GetComponent<Image>().sprite;
        }
        gManager = FindObjectOfType<GameManager>();
        myImage = GetComponent<Image>();
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        // GetMouseButton is true on every frame the left button is down, so the copy follows the
        // pointer continuously. The release is handled in the else branch, where GetMouseButtonUp
        // is true only on the frame the button comes up.
        if (Input.GetMouseButton(0))
        {
            if (obj != null)
            {
                // Converts the pointer's screen position to world space and flattens it to z = 0.
                // The drop tests later compare only x and y, through Vector2.Distance.
                obj.transform.position = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                // The dough's shadow stays hidden for the whole drag and is shown again only if
                // the drop misses.
                if (name == "Dough" && numberStage == 2)
                {
                    FindObjectOfType<Stage2>().ShadowsTesto.SetActive(false);
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0) && obj != null)
            {
                // With no targets there is nothing to hit, so the source image comes back and the
                // copy is removed.
                if (TargetDropObj.Length == 0)
                {
                    myImage.enabled = true;
                    Destroy(obj);
                }
                else
                {
                    switch (numberStage)
                    {
                        case 1:
                            // Distances are in world units; a release within 1 unit of the single
                            // slot counts as a hit.
                            if (Vector2.Distance(obj.transform.position, TargetDropObj[0].position) < 1)
                            {
                                // The slot takes over the copy's sprite and tint and plays
                                // "Spawn". The source object is then switched off so it can't be
                                // dragged again.
                                TargetDropObj[0].GetComponent<Image>().sprite = obj.GetComponent<Image>().sprite;
                                TargetDropObj[0].GetComponent<Image>().color = obj.GetComponent<Image>().color;
                                TargetDropObj[0].GetComponent<Animator>().Play("Spawn");
                                Destroy(obj);
                                gameObject.SetActive(false);
                                FindObjectOfType<Stage1>().Score += 1;
                                SoundUpButton.Play();
                                // Each correct placement adds one. For example, six placements
                                // take Score from 0 to 6 and complete the level.
                                if (FindObjectOfType<Stage1>().Score >= 6)
                                {
                                    gManager.LevelComplite();
                                }
                            }
                            else
                            {
                                // Miss: the hidden source image reappears in place and the copy is
                                // discarded.
                                myImage.enabled = true;
                                Destroy(obj);
                            }
                            break;
                        case 2:
                            if (Vector2.Distance(obj.transform.position, TargetDropObj[0].position) < 1)
                            {
                                // DropStage2 destroys the copy and sets obj to null itself.
                                DropStage2();
                            }
                            else
                            {
                                myImage.enabled = true;
                                Destroy(obj.gameObject);
                                // Restores the dough shadow that was hidden while dragging.
                                if (name == "Dough" && numberStage == 2)
                                {
                                    FindObjectOfType<Stage2>().ShadowsTesto.SetActive(true);
                                }
                            }
                            break;
                        case 4:
                            // Distances to every slot are gathered first so their minimum can be
                            // taken, and only a release within 0.5 units of the nearest slot is
                            // accepted. Example: distances 0.3, 0.8, 1.2 and 0.9 give a minimum of
                            // 0.3, so only slot 0 matches.
                            float[] distance = new float[TargetDropObj.Length];
                            int countTrue = 0;
                            for (int i = 0; i < TargetDropObj.Length; i++)
                            {
                                distance[i] = Vector2.Distance(obj.transform.position, TargetDropObj[i].position);
                            }
                            for (int i = 0; i < distance.Length; i++)
                            {
                                if (distance.Min() < 0.5F)
                                {
                                    // The distance is recomputed from the same positions, so it
                                    // equals the minimum exactly for the nearest slot. That slot
                                    // is filled only while it is still inactive.
                                    if (Vector2.Distance(obj.transform.position, TargetDropObj[i].position) == distance.Min() && !TargetDropObj[i].gameObject.activeSelf)
                                    {
                                        TargetDropObj[i].gameObject.SetActive(true);
                                        TargetDropObj[i].GetComponent<Image>().sprite = obj.GetComponent<Image>().sprite;
                                        // GameManager.FormsForBaking has four entries, so slot
                                        // indices used here must stay below 4. Being static, the
                                        // stored sprite outlives this scene object.
                                        GameManager.FormsForBaking[i] = obj.GetComponent<Image>().sprite;
                                        Destroy(obj.gameObject);
                                    }
                                    else if (Vector2.Distance(obj.transform.position, TargetDropObj[i].position) == distance.Min())
                                    {
                                        // The nearest slot is already filled, so the item returns
                                        // to its source.
                                        myImage.enabled = true;
                                        Destroy(obj.gameObject);
                                    }
                                    // Counts active slots as the loop passes them, including one
                                    // filled just now. Once four are counted, Stage4 moves on.
                                    if (TargetDropObj[i].gameObject.activeSelf)
                                    {
                                        countTrue++;
                                        if (countTrue >= 4)
                                        {
                                            FindObjectOfType<Stage4>().NextStage();
                                        }
                                    }
                                }
                                else
                                {
                                    // Too far from every slot, so the drop is rejected.
                                    myImage.enabled = true;
                                    Destroy(obj.gameObject);
                                }
                            }
                            break;
                        case 5:
                            // Stage5.stage picks the phase. In phase 2 the copy is a clone of
                            // MouldsTable; in phase 3 it is a clone of MouldsTableMini (see
                            // DragObj).
                            if (FindObjectOfType<Stage5>().stage == 2)
                            {
                                if (Vector2.Distance(obj.transform.position, TargetDropObj[0].position) < 1)
                                {
                                    TargetDropObj[0].gameObject.SetActive(true);
                                    Destroy(obj.gameObject);
                                    // Placing the table sets isReadyDoor on Stage5 and shows its
                                    // fourth tutorial object.
                                    FindObjectOfType<Stage5>().isReadyDoor = true;
                                    FindObjectOfType<Stage5>().TutorialObj[3].SetActive(true);
                                }
                                else
                                {
                                    // A miss shows the original table again, which DragObj hid,
                                    // and discards the clone.
                                    FindObjectOfType<Stage5>().MouldsTable.SetActive(true);
                                    Destroy(obj.gameObject);
                                }
                            }
                            else if (FindObjectOfType<Stage5>().stage == 3)
                            {
                                // In phase 3, DragObj has already pointed TargetDropObj[0] at the
                                // MouldsTable transform, so this measures the distance to that
                                // table.
                                if (Vector2.Distance(obj.transform.position, TargetDropObj[0].position) < 1)
                                {
                                    TargetDropObj[0].gameObject.SetActive(true);
                                    // A hit activates every CupcakesMaxi entry and then completes
                                    // the level.
                                    for (int i = 0; i < FindObjectOfType<Stage5>().CupcakesMaxi.Length; i++)
                                    {
                                        FindObjectOfType<Stage5>().CupcakesMaxi[i].gameObject.SetActive(true);
                                    }
                                    Destroy(obj.gameObject);
                                    FindObjectOfType<GameManager>().LevelComplite();
                                }
                                else
                                {
                                    FindObjectOfType<Stage5>().MouldsTableMini.SetActive(true);
                                    Destroy(obj.gameObject);
                                }
                            }
                            break;
                        case 6:
                            // Uses the same nearest-slot rule as stage 4: the minimum must be
                            // under 0.5 units, and a fourth active slot advances the stage. This
                            // stage never hides the source image, so a rejected drop only destroys
                            // the copy.
                            float[] distance1 = new float[TargetDropObj.Length];
                            int countTrue1 = 0;
                            for (int i = 0; i < TargetDropObj.Length; i++)
                            {
                                distance1[i] = Vector2.Distance(obj.transform.position, TargetDropObj[i].position);
                            }
                            for (int i = 0; i < distance1.Length; i++)
                            {
                                if (distance1.Min() < 0.5F)
                                {
                                    if (Vector2.Distance(obj.transform.position, TargetDropObj[i].position) == distance1.Min())
                                    {
                                        if (!TargetDropObj[i].gameObject.activeSelf)
                                        {
                                            TargetDropObj[i].gameObject.SetActive(true);
                                            // When Stage6.stage is 0, the dragged sprite is shown
                                            // and stored in GameManager.Cream. Any other value
                                            // ignores the dragged sprite and uses
                                            // AllCandyForCreamSprite at Stage6.numberCandy, stored
                                            // in GameManager.Candy.
                                            if (FindObjectOfType<Stage6>().stage == 0)
                                            {
                                                TargetDropObj[i].GetComponent<Image>().sprite = obj.GetComponent<Image>().sprite;
                                                GameManager.Cream[i] = obj.GetComponent<Image>().sprite;
                                            }
                                            else
                                            {
                                                TargetDropObj[i].GetComponent<Image>().sprite = FindObjectOfType<Stage6>().AllCandyForCreamSprite[FindObjectOfType<Stage6>().numberCandy];
                                                GameManager.Candy[i] = FindObjectOfType<Stage6>().AllCandyForCreamSprite[FindObjectOfType<Stage6>().numberCandy];
                                            }
                                            Destroy(obj.gameObject);
                                        }
                                        else
                                        {
                                            // Dropping onto an already filled nearest slot just
                                            // discards the copy.
                                            Destroy(obj.gameObject);
                                        }
                                    }
                                    // Same counting rule as stage 4: four active slots call
                                    // Stage6.NextStage.
                                    if (TargetDropObj[i].gameObject.activeSelf)
                                    {
                                        countTrue1++;
                                        if (countTrue1 >= 4)
                                        {
                                            FindObjectOfType<Stage6>().NextStage();
                                        }
                                    }
                                }
                                else
                                {
                                    Destroy(obj.gameObject);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    public void DragObj()
    {
        // Calls are ignored while a copy exists, so each item has at most one dragged object.
        if (obj == null)
        {
            switch (numberStage)
            {
                case 1:
                    myImage.enabled = false;
                    // Adding an Image gives the new object a RectTransform, which the size calls
                    // below depend on. The copy takes the source rect's width and height.
                    obj = new GameObject() { name = "obj" };
                    obj.AddComponent<Image>().sprite = mySprite;
                    obj.GetComponent<Image>().preserveAspect = true;
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetComponent<RectTransform>().rect.height);
                    obj.transform.SetParent(transform.parent.parent.parent);
                    // SetParent keeps the world transform by default, so the local scale is reset
                    // to one under the new parent.
                    obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    break;

                case 2:
                    myImage.enabled = false;
                    GameObject _obj = new GameObject() { name = "obj" };
                    _obj.AddComponent<Image>().sprite = mySprite;
                    _obj.GetComponent<Image>().preserveAspect = true;
                    _obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
                    _obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetComponent<RectTransform>().rect.height);
                    // Wraps the image in an empty "_parent" object with a RectTransform. obj
                    // refers to that wrapper, and the Animator added to it plays the states
                    // started in DropStage2.
                    GameObject objParent = new GameObject() { name = "_parent" };
                    objParent.AddComponent<RectTransform>();
                    objParent.transform.SetParent(transform.parent.parent.parent);
                    _obj.transform.SetParent(objParent.transform);
                    obj = objParent;
                    obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    obj.AddComponent<Animator>().runtimeAnimatorController = FindObjectOfType<Stage2>().ObjAnimController;
                    break;

                case 4:
                    myImage.enabled = false;
                    obj = new GameObject() { name = "obj" };
                    obj.AddComponent<Image>().sprite = mySprite;
                    obj.GetComponent<Image>().preserveAspect = true;
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetComponent<RectTransform>().rect.height);
                    obj.transform.SetParent(transform.parent.parent.parent);
                    obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    break;

                case 5:
                    if (FindObjectOfType<Stage5>().stage == 2)
                    {
                        // Clones MouldsTable under its own parent, turns off the clone's Shadow,
                        // and hides the original until Update resolves the drop.
                        GameObject prefabTable = Instantiate(FindObjectOfType<Stage5>().MouldsTable, FindObjectOfType<Stage5>().MouldsTable.transform.parent);
                        prefabTable.GetComponent<Shadow>().enabled = false;
                        FindObjectOfType<Stage5>().MouldsTable.SetActive(false);
                        obj = prefabTable;
                        obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    }
                    else if (FindObjectOfType<Stage5>().stage == 3)
                    {
                        // Redirects the drop target to MouldsTable and places the MouldsTableMini
                        // clone under MouldsTable's parent.
                        TargetDropObj[0] = FindObjectOfType<Stage5>().MouldsTable.transform;
                        GameObject prefabTable = Instantiate(FindObjectOfType<Stage5>().MouldsTableMini, FindObjectOfType<Stage5>().MouldsTable.transform.parent);
                        prefabTable.GetComponent<Shadow>().enabled = false;
                        FindObjectOfType<Stage5>().MouldsTableMini.SetActive(false);
                        obj = prefabTable;
                        obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    }
                    break;

                // Leaves the source image visible and parents the copy only two levels up, unlike
                // stages 1, 2 and 4.
                case 6:
                    obj = new GameObject() { name = "obj" };
                    obj.AddComponent<Image>().sprite = GetComponent<Image>().sprite;
                    obj.GetComponent<Image>().preserveAspect = true;
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
                    obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetComponent<RectTransform>().rect.height);
                    obj.transform.SetParent(transform.parent.parent);
                    obj.GetComponent<RectTransform>().localScale = Vector2.one;
                    break;
            }
        }
    }

    /// <summary>
    /// Handles a hit in stage 2. The GameObject's name picks which animation state plays on the
    /// wrapper copy and which of Stage2's six ingridients entries is shown.
    /// </summary>
    void DropStage2()
    {
        var anim = obj.GetComponent<Animator>();
        Stage2 _s = FindObjectOfType<Stage2>();
        switch (name)
        {
            case "Dough":
                anim.Play("Rain");
                _s.ingridients[0].SetActive(true);

                // Moving it to the last sibling draws it on top of its siblings in the UI.
                _s.ingridients[0].transform.SetAsLastSibling();
                break;
            case "Salt":
                anim.Play("Rain");
                _s.ingridients[1].SetActive(true);

                _s.ingridients[1].transform.SetAsLastSibling();
                break;
            case "Sugar":
                anim.Play("Rain");
                _s.ingridients[2].SetActive(true);

                _s.ingridients[2].transform.SetAsLastSibling();
                break;
            case "Milk":
                anim.Play("Fill");
                _s.ingridients[3].SetActive(true);

                _s.ingridients[3].transform.SetAsLastSibling();
                break;
            case "Egg":
                anim.Play("Drop");
                _s.ingridients[4].SetActive(true);

                _s.ingridients[4].transform.SetAsLastSibling();
                break;
            case "Oil":
                anim.Play("Drop");
                _s.ingridients[5].SetActive(true);

                _s.ingridients[5].transform.SetAsLastSibling();
                break;
        }
        Destroy(obj.gameObject);
        // Nulling obj here lets a new drag start in this same frame instead of after the deferred
        // Destroy.
        obj = null;
        // Every hit adds one, even for a name not listed above. The hit that makes the score
        // exactly 6 moves Stage2 on.
        _s.score += 1;
        if (_s.score == 6)
        {
            FindObjectOfType<Stage2>().NextStage();
        }
    }
}
