using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class InstructionsCursorScript : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is unset for anything that reads it before this object's first
    /// frame.
    /// </summary>
    public static InstructionsCursorScript instance;
    public float speed;

    //This is only here so that the cursor always knows what kind of game object its hovering on
    [SerializeField]
    GameObject lastObjectHeld;

    //Used for accessing the cursor states (0 = Default, 1 = Interaction, 2 = Special)
    Image cursorImage;
    [SerializeField]
    private Sprite[] cursorStatesImages;

    /// <summary>
    /// Reused every frame. Only its position is rewritten before each raycast.
    /// </summary>
    PointerEventData pointerEventData = new PointerEventData(null);
    GraphicRaycaster gr;

    // Start is called before the first frame update
    private void Start() {
        instance = this;
        gr = GetComponentInParent<GraphicRaycaster>();
        cursorImage = transform.GetChild(0).GetComponent<Image>();

        ToggleCursorStates(0);
    }

    // Update is called once per frame
    private void Update() {

        //Moving the position with the axis triggers
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");
        transform.position += new Vector3(h, v, 0) * Time.deltaTime * speed;

        //Clamp the position (assuming its all square)
        Vector3 screenClamp = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -screenClamp.x, screenClamp.x),
            Mathf.Clamp(transform.position.y, -screenClamp.y, screenClamp.y),
            transform.position.z);


        pointerEventData.position = Camera.main.WorldToScreenPoint(transform.position);
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(pointerEventData, results);
        // When nothing is hit, the cursor keeps whatever sprite it last had.
        if (results.Count > 0) {
            GameObject obj = results[0].gameObject;

            CheckIfNewObjectIsSameAsOld(obj);

            if (obj.CompareTag("InstructionsButton")) {
                ToggleCursorStates(1);

                if (Input.GetKeyDown(KeyCode.Space)) {
                    SceneManager.LoadScene("SampleScene");
                }
            }else {
               ToggleCursorStates(0);
            }
        }
    }

    /// <summary>
    /// Indexes cursorStatesImages, so the array needs at least two entries for the states used
    /// here.
    /// </summary>
    private void ToggleCursorStates(int stateInt) {
       cursorImage.sprite = cursorStatesImages[stateInt];
    }

    private void CheckIfNewObjectIsSameAsOld(GameObject newObject) {
        
        //Only activates if the object its hovering on is not the same as the previous one(Unless its the first one available)
        if(!lastObjectHeld) {
            lastObjectHeld = newObject;
            return;
        }    

        if (newObject != lastObjectHeld) {
            lastObjectHeld = newObject;
        }
    }
}
