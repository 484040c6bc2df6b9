// The start's scenes: builds in code what Unity would load from the scene files,
// and registers each by name with the stand-in's SceneManager.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>
    /// Builders are stored, not run: the stub's SceneManager calls one at the end of the frame that
    /// asked for its name, building fresh objects each time.
    /// </summary>
    public static void Register() {
        SceneManager.scenes["Instructions"] = Instructions;
        SceneManager.scenes["SampleScene"] = StageSelect;
    }

    static GameObject[] Instructions() {
        GameObject[] roots = Roots();
        // Given a tag, the button is a raycast target; it sits 200 below the cursor's start and
        // spans y from -260 to -140.
        Img("InstructionsButton", roots[1], 0, -200, 400, 120, "InstructionsButton");
        Cursor<InstructionsCursorScript>(roots[1], 0);
        return roots;
    }

    static GameObject[] StageSelect() {
        GameObject[] roots = Roots();
        GameObject canvas = roots[1];
        GameObject background = Anim(Img("BackgroundStage", canvas, 0, 0, Screen.width, Screen.height));
        GameObject franchiseIcon = Img("BackgroundFranchiseIcon", canvas, 0, 0, 400, 400);
        GameObject franchiseName = Make("BackgroundFranchiseName", canvas, 0, -450);

        GameObject tabs = Make("Tabs", canvas, 0, 450);
        string[] tabNames = { "Favorites", "SuperMarioBros", "TheLegendOfZelda", "Metroid" };
        for (int i = 0; i < tabNames.Length; i++) {
            // Tabs stand 300 apart, at x -450, -150, 150 and 450; their y equals the parent's, so
            // their local y is 0.
            Anim(Img(tabNames[i], tabs, -450 + 300 * i, 450, 280, 80, "Tab"));
        }
        GameObject panel = Make("StageHolderPanel", canvas, -600, 150);
        GridLayoutGroup grid = panel.AddComponent<GridLayoutGroup>();
        // The stub's layout puts the nth active child at local (n % 5 × 300, −(n / 5) × 200); from
        // the panel at (-600, 150), n = 6 lands at world (-300, -50).
        grid.cellSize = new Vector2(300, 200);
        grid.constraintCount = 5;
        GameObject left = Anim(Img("Left", canvas, -850, 50, 100, 100, "Arrow"));
        GameObject right = Anim(Img("Right", canvas, 850, 50, 100, 100, "Arrow"));
        Anim(Img("Random", canvas, 0, -350, 200, 80, "Random"));

        GameObject banner = Anim(Make("StageBanner", canvas, 0, -250));
        Text stageName = Make("StageName", banner, 0, -250).AddComponent<Text>();
        stageName.fontSize = 40;
        GameObject stageIcon = Img("StageFranchiseIcon", banner, -300, -250, 80, 80);
        GameObject favoriteIndicator = Img("FavoriteIndicator", canvas, 300, -250, 60, 60);
        favoriteIndicator.SetActive(false);
        GameObject border = Img("SelectedBorder", canvas, 0, 0, 300, 200);

        //The stage button prefab, kept outside the scene
        GameObject prefab = Img("StageButton", null, 0, 0, 280, 180, "Stage");
        prefab.AddComponent<StageDataDisplay>();
        // Child order is fixed here: the tests read child 0's sprite as the thumbnail, and
        // children 3 and 4 as the marks that a choice shows.
        Img("Thumbnail", prefab, 0, 0, 280, 180);
        Make("Name", prefab, 0, -70);
        Make("Frame", prefab, 0, 0);
        Img("SelectionMark", prefab, 0, 0, 280, 180).SetActive(false);
        Img("Dim", prefab, 0, 0, 280, 180).SetActive(false);

        TabManager tabManager = tabs.AddComponent<TabManager>();
        tabManager.stageButtonPrefab = prefab;
        // Tab child 1 is SuperMarioBros, the tab the stage select opens on; each name must match a
        // TabManager field, because Set finds them by name.
        Set(tabManager, "defaultTab", tabs.transform.GetChild(1).gameObject, "stageHolderPanel", panel,
            "arrowLeft", left, "arrowRight", right, "backgroundFranchiseIcon", franchiseIcon.GetComponent<Image>(),
            "backgroundFranchiseName", franchiseName.AddComponent<Text>(), "favoriteIndicator", favoriteIndicator);

        CursorScript cursor = Cursor<CursorScript>(canvas, -200);
        Anim(cursor.gameObject);
        Set(cursor, "backgroundStage", background.GetComponent<Image>(), "stageName", stageName,
            "stageFranchiseIcon", stageIcon.GetComponent<Image>(), "stageBanner", banner, "selectedBorder", border);
        return roots;
    }

    //A camera, and a canvas with a raycaster whose first graphic is the full-screen backdrop
    static GameObject[] Roots() {
        GameObject camera = Make("Main Camera", null, 0, 0);
        // In the stub this sets Camera.main, which the raycaster needs to turn the pointer's
        // screen point into world units.
        camera.AddComponent<Camera>();
        GameObject canvas = Make("Canvas", null, 0, 0);
        canvas.AddComponent<GraphicRaycaster>();
        // Passing "Untagged" instead of null makes the backdrop a raycast target with the default
        // tag; as the canvas's first child, it comes last in the topmost-first list.
        Img("Backdrop", canvas, 0, 0, Screen.width, Screen.height, "Untagged");
        return new[] { camera, canvas };
    }

    static T Cursor<T>(GameObject canvas, float y) where T : MonoBehaviour, new() {
        GameObject cursor = Make("Cursor", canvas, 0, y);
        // Given the cursor's own world y, the image sits at local (0, 0) and moves with the
        // cursor.
        Img("CursorImage", cursor, 0, y, 64, 64);
        T script = cursor.AddComponent<T>();
        // The tests expect Horizontal=1 to move the cursor speed × deltaTime, 1000 × 0.02 = 20;
        // the sprites are made by name, not loaded.
        Set(script, "speed", 1000f, "cursorStatesImages",
            new[] { new Sprite { name = "CursorDefault" }, new Sprite { name = "CursorInteraction" }, new Sprite { name = "CursorSpecial" } });
        return script;
    }

    static GameObject Make(string name, GameObject parent, float x, float y, string tag = "Untagged") {
        GameObject go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are world coordinates: StageName at
        // (0, -250) under the banner at the same point gets local (0, 0).
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    //An image of the given size; only those given a tag are raycast targets
    static GameObject Img(string name, GameObject parent, float x, float y, float w, float h, string tag = null) {
        GameObject go = Make(name, parent, x, y, tag ?? "Untagged");
        Image image = go.AddComponent<Image>();
        image.size = new Vector2(w, h);
        image.raycastTarget = tag != null;
        return go;
    }

    static GameObject Anim(GameObject go) {
        go.AddComponent<Animator>();
        return go;
    }

    //Sets fields by name, private [SerializeField] ones too, as Unity's loading of a scene does
    static void Set(object o, params object[] fieldsAndValues) {
        for (int i = 0; i < fieldsAndValues.Length; i += 2) {
            // Arguments come as name, value pairs; a name with no such field makes GetField return
            // null, and this line then throws.
            o.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(o, fieldsAndValues[i + 1]);
        }
    }
}
