/*
 * Drives the virtual cursor on the stage-select screen. Each frame it moves with the
 * Horizontal/Vertical axes, raycasts the UI at its own screen position and reacts to the topmost
 * hit by its tag (Stage, Tab, Arrow, Random). Feedback goes through the cursor sprite, a selection
 * border, animator "Hovered" flags and a preview panel, while favoriting, selection, paging and
 * tab changes are passed to TabManager.instance. The hasCoin flag, cleared and restored by
 * TabManager.ToggleStageSelection, freezes movement and gates most actions while a stage is
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CursorScript : MonoBehaviour {

    public static CursorScript instance;
    public float speed;
    /// <summary>
    /// When false, movement stops and F, tab clicks and arrow clicks are ignored, but Space on a
    /// stage or on Random still works, which is how a selected stage gets deselected.
    /// </summary>
    public bool hasCoin = true;

    [SerializeField]
    private Image backgroundStage;
    [SerializeField]
    private Text stageName;
    [SerializeField]
    private Image stageFranchiseIcon;
    [SerializeField]
    private GameObject stageBanner;

    [SerializeField]
    GameObject lastObjectHeld;

    [SerializeField]
    private GameObject selectedBorder;

    //Used for accessing the cursor states (0 = Default, 1 = Interaction, 2 = Special)
    Image cursorImage;
    [SerializeField]
    private Sprite[] cursorStatesImages;
    [SerializeField]
    private Color emptyBackgroundColor;

    /// <summary>
    /// One instance reused every frame; only its position is rewritten before each raycast.
    /// </summary>
    PointerEventData pointerEventData = new PointerEventData(null);
    GraphicRaycaster gr;

    // Start is called before the first frame update
    private void Start() {
        instance = this;
        // Update calls gr.Raycast with no null check, so the cursor must sit under a canvas that
        // has a GraphicRaycaster.
        gr = GetComponentInParent<GraphicRaycaster>();
        cursorImage = transform.GetChild(0).GetComponent<Image>();
        // Starts with the border hidden and the default sprite.
        ToggleSelectedBorder(null);
        ToggleCursorStates(0);
    }

    // Update is called once per frame
    private void Update() {

        //Moving the position with the axis triggers
        if (hasCoin) {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
            // Axis values run from -1 to 1, so speed is world units per second at full tilt: speed
            // 500, h = 1 and a 0.02 s frame move the cursor 10 units right.
            transform.position += new Vector3(h, v, 0) * Time.deltaTime * speed;

            //Clamp the position (assuming its all square)
            Vector3 screenClamp = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            // The top-right screen corner in world space is mirrored for the lower bound, which
            // only matches the screen when the camera is centred on the origin; if the corner maps
            // to x = 8.9, x stays within -8.9..8.9.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -screenClamp.x, screenClamp.x),
                Mathf.Clamp(transform.position.y, -screenClamp.y, screenClamp.y),
                transform.position.z);
        }


        // Converted back to screen pixels because the UI raycast works in screen space.
        pointerEventData.position = Camera.main.WorldToScreenPoint(transform.position);
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(pointerEventData, results);
        // GraphicRaycaster returns hits sorted front to back, so results[0] is the graphic drawn
        // on top.
        if (results.Count > 0) {
            GameObject obj = results[0].gameObject;

            // Runs before the tag handling so the previous object's Hovered flag and the favorite
            // indicator are reset before the new object sets its own state.
            CheckIfNewObjectIsSameAsOld(obj);

            if (obj.CompareTag("Stage")) {

                // The preview is refreshed every frame the cursor rests on a stage.
                SetCurrentStage(obj);

                ToggleSelectedBorder(obj.transform);

                if (hasCoin) {
                    ToggleCursorStates(1);
                } else {
                    ToggleCursorStates(0);
                }

                // F toggles the stage in or out of the favorites list.
                if(Input.GetKeyDown(KeyCode.F) && hasCoin) {
                    TabManager.instance.AddStageToFavorites(obj);
                }

                // Not gated by hasCoin, so the same key that selects a stage also releases it.
                if (Input.GetKeyDown(KeyCode.Space)) {
                    TabManager.instance.ToggleStageSelection(obj, this, stageBanner, backgroundStage.gameObject);
                }
            } else if(obj.CompareTag("Tab")) {
                // Set every frame while hovering; it is cleared in CheckIfNewObjectIsSameAsOld
                // once another object is hit.
                obj.GetComponent<Animator>().SetBool("Hovered", true);
                //Set Selected border to null
                ToggleSelectedBorder(null);

                ToggleCursorStates(2);

                if (Input.GetKeyDown(KeyCode.Space) && hasCoin) {
                    TabManager.instance.ForceUpdateTab(obj);
                }
            }
            else if(obj.CompareTag("Arrow")) {

                obj.GetComponent<Animator>().SetBool("Hovered", true);

                ToggleCursorStates(2);

                if(Input.GetKeyDown(KeyCode.Space) && hasCoin) {
                    // Arrows are told apart by object name; an arrow with any other name does
                    // nothing. UpdateArrows hides an arrow at the first or last page, so these
                    // calls need no page bound check.
                    if(obj.name == "Left") {
                        TabManager.instance.LeftArrowPressed();
                    } else if(obj.name == "Right") {
                        TabManager.instance.RightArrowPressed();
                    }
                }
            }
            else if(obj.CompareTag("Random")) {
                obj.GetComponent<Animator>().SetBool("Hovered", true);
                if (hasCoin) {
                    ToggleCursorStates(1);
                }
                else {
                    ToggleCursorStates(0);
                }


                if(Input.GetKeyDown(KeyCode.Space)) {
                    // Only the preview changes, and it stays because this branch never clears it;
                    // nothing is selected.
                    TabManager.instance.SetRandomStage(this);
                }
            }
            else {
                // Any other tagged or untagged hit resets the sprite, the border and the preview.
                ToggleCursorStates(0);
                //Set Selected border to null
                ToggleSelectedBorder(null);
                SetCurrentStage(null);
            }
        } else {
            //Set Selected border to null
            ToggleSelectedBorder(null);
            // With no hit the cursor sprite keeps its last state.
            SetCurrentStage(null);
        }
    }

    /// <summary>
    /// No bounds check: stateInt must be a valid index into cursorStatesImages.
    /// </summary>
    private void ToggleCursorStates(int stateInt) {
       cursorImage.sprite = cursorStatesImages[stateInt];
    }

    private void ToggleSelectedBorder(Transform tform) {
        // Unity's bool conversion treats both null and destroyed objects as false.
        if(tform) {
            selectedBorder.SetActive(true);
            selectedBorder.transform.position = tform.position;
        } else {
            selectedBorder.SetActive(false);
        }
    }

    private void CheckIfNewObjectIsSameAsOld(GameObject newObject) {
        
        //Only activates if the object its hovering on is not the same as the previous one(Unless its the first one available)
        if(!lastObjectHeld) {
            // The first hit only needs recording; there is no earlier hover state to reset.
            lastObjectHeld = newObject;
            return;
        }    

        // Reference comparison, so hovering the same object frame after frame skips all resets.
        if (newObject != lastObjectHeld) {

            //The object it was holding last time
            if (lastObjectHeld.CompareTag("Tab")) {
                // Only Tab, Arrow and Random objects use the Hovered animator flag, so only they
                // are reset.
                lastObjectHeld.GetComponent<Animator>().SetBool("Hovered", false);
            }
            else if (lastObjectHeld.CompareTag("Arrow")) {
                lastObjectHeld.GetComponent<Animator>().SetBool("Hovered", false);
            }
            else if (lastObjectHeld.CompareTag("Random")) {
                lastObjectHeld.GetComponent<Animator>().SetBool("Hovered", false);
            }

            if (newObject.CompareTag("Stage")) {
                // Shows the indicator only if the newly hovered stage is in the favorites list;
                // any other object hides it.
                TabManager.instance.ToggleFavoriteIndicator(newObject.GetComponent<StageDataDisplay>().thisStageData);
            }
            else {
                TabManager.instance.ToggleFavoriteIndicator(null);
            }

            lastObjectHeld = newObject;
        }
    }

    public void SetCurrentStage(GameObject t) {
        if (t != null) {
            // t must be a stage button: its first child holds the thumbnail Image and its
            // StageDataDisplay must carry data, because franchise is read next.
            backgroundStage.sprite = t.transform.GetChild(0).GetComponent<Image>().sprite;
            // White keeps the loaded thumbnail untinted.
            backgroundStage.color = Color.white;
            stageName.text = t.name;
            // The icon path uses the enum member's name, e.g. franchise Metroid loads
            // "FranchiseIcon/Metroid"; Resources.Load gives null when no such sprite exists.
            stageFranchiseIcon.sprite = Resources.Load<Sprite>("FranchiseIcon/" + t.GetComponent<StageDataDisplay>().thisStageData.franchise.ToString());
            backgroundStage.gameObject.SetActive(true);
            stageBanner.SetActive(true);
        } else {
            backgroundStage.sprite = null;
            backgroundStage.gameObject.SetActive(false);
            stageBanner.SetActive(false);
        }
        
    }
}
