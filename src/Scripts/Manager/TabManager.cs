/*
 * Runs the stage browser. The direct children of this object are the tabs. Tab 0 lists the
 * player's favorites, and every other tab loads its StageData assets from Resources/StageData/<tab
 * name>, shown ten per page as stage buttons in stageHolderPanel. Every tab change runs the same
 * chain (UpdateTab, CalculateStages, CalculateTotalStagePages, UpdateArrows, UpdateStageGrid,
 * UpdateFranchiseBackground), and each step reads state set by the one before. Page changes rerun
 * only the arrows and the grid. Input comes from keys polled here and from CursorScript calling
 * the public methods, mostly gated by CursorScript.instance.hasCoin.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TabManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Start; CursorScript reaches the manager through it.
    /// </summary>
    public static TabManager instance;

    //Tabs
    [SerializeField]
    private GameObject defaultTab;
    /// <summary>
    /// The previously selected tab, whose animator UpdateTab turns off before switching.
    /// </summary>
    public GameObject currentTab;
    /// <summary>
    /// Index into tabs; index 0 is treated as the favorites tab by CalculateStages,
    /// CalculateTotalStagePages and UpdateStageGrid.
    /// </summary>
    public int currentTabIndex;
    List<GameObject> tabs = new List<GameObject>();

    //Stage Gameobjects
    [SerializeField]
    private GameObject stageHolderPanel;
    [SerializeField]
    private StageData[] currentStages;
    [SerializeField]
    private List<GameObject> currentStagesObjects = new List<GameObject>();
    public GameObject stageButtonPrefab;
    [SerializeField]
    private GameObject arrowLeft;
    [SerializeField]
    private GameObject arrowRight;
    //Background Info
    [SerializeField]
    private Image backgroundFranchiseIcon;
    [SerializeField]
    private Text backgroundFranchiseName;
    [SerializeField]
    private GameObject favoriteIndicator;
    int maxStagePages;
    /// <summary>
    /// Zero-based, reset to 0 on every tab change.
    /// </summary>
    int currentStagePageIndex;

    /// <summary>
    /// Holds asset references; insertion order is the order shown on the favorites tab.
    /// </summary>
    public List<StageData> favoriteStages = new List<StageData>();
    /// <summary>
    /// Set and cleared by ToggleStageSelection.
    /// </summary>
    public GameObject selectedStage;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        //Add the tabs into the tab list
        foreach (Transform trans in transform) {
            // Built once in hierarchy order; later reordering by SetAsLastSibling does not change
            // these indices.
            tabs.Add(trans.gameObject);
        }

        //Set defaults
        currentTabIndex = tabs.IndexOf(defaultTab);
        // defaultTab must be a direct child: otherwise IndexOf returns -1 and UpdateTab indexes
        // tabs[-1].
        currentTab = defaultTab;
        UpdateTab();
        CalculateStages();
        CalculateTotalStagePages();
        UpdateArrows();
        UpdateStageGrid();
        UpdateFranchiseBackground();
    }

    // Update is called once per frame
    void Update()
    {
        //Debug Quit
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }

        if(Input.GetKeyDown(KeyCode.Q) && CursorScript.instance.hasCoin) {
            //Decrement the index
            if (currentTabIndex <= 0) {
                // Wraps backwards: with 5 tabs, Q on tab 0 goes to tab 4.
                currentTabIndex = tabs.Count - 1;
            } else {
                currentTabIndex -= 1;
            }
            UpdateTab();
            CalculateStages();
            CalculateTotalStagePages();
            UpdateArrows();
            UpdateStageGrid();
            UpdateFranchiseBackground();
        } else if (Input.GetKeyDown(KeyCode.E) && CursorScript.instance.hasCoin) {
            //Increment the index
            if (currentTabIndex >= tabs.Count - 1) {
                // Wraps forwards: with 5 tabs, E on tab 4 returns to tab 0.
                currentTabIndex = 0;
            } else {
                currentTabIndex += 1;
            }
            UpdateTab();
            CalculateStages();
            CalculateTotalStagePages();
            UpdateArrows();
            UpdateStageGrid();
            UpdateFranchiseBackground();
        }

        // Key paging checks the bounds here because LeftArrowPressed and RightArrowPressed don't;
        // with 3 pages, right works on pages 0 and 1 and left on pages 1 and 2.
        if(Input.GetKeyDown(KeyCode.LeftArrow) && currentStagePageIndex > 0 && CursorScript.instance.hasCoin) {
            LeftArrowPressed();
        }else if(Input.GetKeyDown(KeyCode.RightArrow) && currentStagePageIndex < maxStagePages - 1 && CursorScript.instance.hasCoin) {
            RightArrowPressed();
        }
    }

    public void AddStageToFavorites(GameObject stage) {
        
        // Toggles membership of the same asset: a favorite is removed, anything else is appended.
        if(favoriteStages.Contains(stage.GetComponent<StageDataDisplay>().thisStageData)) {
            favoriteStages.Remove(stage.GetComponent<StageDataDisplay>().thisStageData);
        }else {
            favoriteStages.Add(stage.GetComponent<StageDataDisplay>().thisStageData);
        }
        // Refreshes the indicator right away, since the cursor is still on the same stage and
        // CheckIfNewObjectIsSameAsOld only updates it on change.
        ToggleFavoriteIndicator(stage.GetComponent<StageDataDisplay>().thisStageData);
    }

    public void LeftArrowPressed() {
        // No bounds check; callers must ensure a previous page exists.
        currentStagePageIndex -= 1;
        UpdateArrows();
        UpdateStageGrid();
    }

    public void RightArrowPressed() {
        currentStagePageIndex += 1;
        UpdateArrows();
        UpdateStageGrid();
    }

    /// <summary>
    /// Does nothing for an object that is not in tabs; choosing the tab already open still reruns
    /// the chain and resets it to page 0.
    /// </summary>
    public void ForceUpdateTab(GameObject selectedTab) {
        for(int i = 0; i < tabs.Count; i++) {
            if(tabs[i] == selectedTab) {
                currentTabIndex = i;
                UpdateTab();
                CalculateStages();
                CalculateTotalStagePages();
                UpdateArrows();
                UpdateStageGrid();
                UpdateFranchiseBackground();
            }
        }
    }

    public void ToggleStageSelection(GameObject stage, CursorScript cursor, GameObject stageBanner, GameObject bg) {

        //Controls the flow of cursor input
        if (!stage.transform.GetChild(3).gameObject.activeSelf) {
            // Clearing hasCoin freezes the cursor until the stage is released.
            cursor.hasCoin = false;
            //Start the selecting process
            stage.transform.GetChild(3).gameObject.SetActive(true);
            foreach (GameObject stages in currentStagesObjects) {
                if (stage != stages) {
                    // Child 4 is turned on for every other visible button, never for the chosen
                    // one.
                    stages.transform.GetChild(4).gameObject.SetActive(true);
                }
            }
            stageBanner.GetComponent<Animator>().SetBool("Selected", true);
            // 57 while selected, restored to 40 on release.
            stageBanner.transform.GetComponentInChildren<Text>().fontSize = 57;
            bg.GetComponent<Animator>().SetBool("Selected", true);
            // The cursor animator gets a trigger only on selecting; releasing sends it nothing.
            cursor.GetComponent<Animator>().SetTrigger("Selected");
            selectedStage = stage;
        } else {
            cursor.hasCoin = true;
            //Disable the selection process
            stage.transform.GetChild(3).gameObject.SetActive(false);
            foreach (GameObject stages in currentStagesObjects) {
                // Child 4 is turned off on every visible button, including the one just released.
                stages.transform.GetChild(4).gameObject.SetActive(false);
            }
            stageBanner.GetComponent<Animator>().SetBool("Selected", false);
            stageBanner.transform.GetComponentInChildren<Text>().fontSize = 40;
            bg.GetComponent<Animator>().SetBool("Selected", false);
            selectedStage = null;
        }
    }

    public void SetRandomStage(CursorScript cursor) {
        if (currentStagesObjects.Count > 0) {
            // Random.Range with ints excludes the upper bound, so 7 visible buttons give 0..6; the
            // pick comes from the current page only and sets just the cursor's preview.
            cursor.SetCurrentStage(currentStagesObjects[Random.Range(0, currentStagesObjects.Count)]);
        }
    }

    //Deactivates previous tab, sets the new current tab and activates it
    private void UpdateTab() {
        // Unity's bool conversion guards against a missing tab.
        if (currentTab) {
            currentTab.GetComponent<Animator>().SetBool("Selected", false);
        }
        currentTab = tabs[currentTabIndex];
        // The tab is then moved to last sibling so it draws above the other tabs.
        currentTab.GetComponent<Animator>().SetBool("Selected", true);

        //Sets this gameobject to the bottom of the hierarchy(Renders above other objects)
        currentTab.transform.SetAsLastSibling();
    }

    //Calculates the max amount of stages within the current tab
    private void CalculateStages() {
        if (currentTabIndex == 0) {
            //It'll be the favorites tab so no additional calculations needed
            currentStages = null;
        } else { 
            // Loads every StageData under Resources/StageData/<tab name>; the tab's object name
            // must match the folder.
            currentStages = Resources.LoadAll<StageData>("StageData/" + currentTab.name.ToString());
        }
    }

    //Calculates the max stage pages, depending on the stage count
    private void CalculateTotalStagePages() {
        if(currentTabIndex == 0) {
            // Ten stages per page, rounded up: 23 favorites give 2.3, so 3 pages; 0 favorites give
            // 0 pages.
            maxStagePages = (int)Mathf.Ceil(favoriteStages.Count / 10f);
        } else {
            // currentStages must already be loaded, so CalculateStages has to run first.
            maxStagePages = (int)Mathf.Ceil(currentStages.Length / 10f);
        }
        // Every recount starts at the first page.
        currentStagePageIndex = 0;
    }

    //Update the value on the arrows based on the stage group its currently viewing
    private void UpdateArrows() {

        //If the max stage pages are one or lower, disable the arrows, else decide on which one to keep activated
        if(maxStagePages <= 1) {
            // Also covers 0 pages, e.g. an empty favorites list.
            arrowLeft.SetActive(false);
            arrowRight.SetActive(false);
        } else if(currentStagePageIndex == 0) {
            arrowLeft.SetActive(false);
            arrowRight.SetActive(true);
        }else if(currentStagePageIndex == maxStagePages - 1) {
            arrowLeft.SetActive(true);
            arrowRight.SetActive(false);
        } else {
            arrowLeft.SetActive(true);
            arrowRight.SetActive(true);
        }
    }

    //Updates the 10 stage objects inside the holder panel, by adding new ones and deleting ones that arent needed
    private void UpdateStageGrid() {

        //Destroys all the children of the parent
        foreach (Transform child in stageHolderPanel.transform) {
            // Destroy takes effect at end of frame, so the old buttons stay under the panel until
            // then; the list is cleared right away so other methods see only the new set.
            Destroy(child.gameObject);
        }
        currentStagesObjects.Clear();

        //Creates the new ones while filling them with info
        if (currentTabIndex == 0) {
            // The page window is [page*10, page*10+10): with 23 favorites, page 2 covers indices
            // 20..29 and stops after 22.
            for (int i = 0 + (currentStagePageIndex * 10); i < (currentStagePageIndex * 10) + 10; i++) {
                if (i >= favoriteStages.Count)
                    break;

                var newStageButton = Instantiate(stageButtonPrefab, stageHolderPanel.transform);
                newStageButton.GetComponent<StageDataDisplay>().thisStageData = favoriteStages[i];
                // Data is assigned before UpdateInfo so the button gets its thumbnail and name at
                // creation.
                newStageButton.GetComponent<StageDataDisplay>().UpdateInfo();
                currentStagesObjects.Add(newStageButton);
            }
        }
        else {
            for (int i = 0 + (currentStagePageIndex * 10); i < (currentStagePageIndex * 10) + 10; i++) {
                if (i >= currentStages.Length)
                    break;

                var newStageButton = Instantiate(stageButtonPrefab, stageHolderPanel.transform);
                newStageButton.GetComponent<StageDataDisplay>().thisStageData = currentStages[i];
                newStageButton.GetComponent<StageDataDisplay>().UpdateInfo();
                currentStagesObjects.Add(newStageButton);
            }
        }

    }

    //Updates the Franchise background image to correctly represent the current tab
    private void UpdateFranchiseBackground() {
        //Update the sprite and name
        backgroundFranchiseIcon.sprite = Resources.Load<Sprite>("FranchiseIcon/" + currentTab.name.ToString());

        // The tab's object name is spaced and uppercased: "SuperMarioBros" becomes "SUPER MARIO
        // BROS".
        backgroundFranchiseName.text = AddSpacesToTitle(currentTab.name, false).ToUpper();
    }

    //Adds spaces to the title
    string AddSpacesToTitle(string text, bool preserveAcronyms) {
        // Null, empty or all-whitespace text yields an empty string.
        if (string.IsNullOrWhiteSpace(text))
            return string.Empty;
        // Twice the length is room for the worst case of a space before every character.
        StringBuilder newText = new StringBuilder(text.Length * 2);
        newText.Append(text[0]);
        for (int i = 1; i < text.Length; i++)
        {
            // A space goes before a capital when the previous character is neither a space nor a
            // capital. With preserveAcronyms, a space also goes before the last capital of a run
            // that is followed by a lowercase letter. With false, "FZero" stays "FZero"; with
            // true, Z is preceded by F and followed by e, giving "F Zero".
            if (char.IsUpper(text[i]))
                if ((text[i - 1] != ' ' && !char.IsUpper(text[i - 1])) ||
                    (preserveAcronyms && char.IsUpper(text[i - 1]) &&
                     i < text.Length - 1 && !char.IsUpper(text[i + 1])))
                    newText.Append(' ');
            newText.Append(text[i]);
        }
        return newText.ToString();
    }

    public void ToggleFavoriteIndicator(StageData sd) {
        // Shows the indicator only if sd is in favorites; the null passed for non-stage objects
        // hides it.
        if(favoriteStages.Contains(sd)) {
            favoriteIndicator.SetActive(false);
            // Turning it off and then on makes Unity re-enable it, so its enable logic and any
            // animation on it restart each time it is shown.
            favoriteIndicator.SetActive(true);
        }else {
            favoriteIndicator.SetActive(false);
        }
    }
}
