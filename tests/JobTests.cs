using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//The stand-in's state is static, as Unity's is, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before each one; registering again
    /// overwrites the same two keys.
    /// </summary>
    public JobTests() {
        Scenes.Register();
    }

    //Loads the scene by its name, as the start does, and runs its first frame
    static void Load(string scene) {
        // This first frame still runs the previous scene and builds the new one at its end; the
        // empty Step then runs the new scene's Start methods and its first Update.
        SceneManager.LoadScene(scene);
        SceneManager.RunFrame();
        Program.Step("");
    }

    static GameObject Find(string name) {
        // The search is breadth first over every object, active or not, so a name used twice gives
        // the shallower object and a missing name gives null.
        Queue<Transform> queue = new Queue<Transform>();
        foreach (GameObject root in SceneManager.roots) queue.Enqueue(root.transform);
        while (queue.Count > 0) {
            Transform t = queue.Dequeue();
            if (t.gameObject.name == name) return t.gameObject;
            foreach (Transform child in t) queue.Enqueue(child);
        }
        return null;
    }

    static void PointAt(string name) {
        // The cursor goes to the target's centre, which lies inside a raycast target of any size,
        // and an empty frame lets the scene react before the test reads it.
        CursorScript.instance.transform.position = Find(name).transform.position;
        Program.Step("");
    }

    static string SpriteOf(string name) {
        return Find(name).GetComponent<Image>().sprite?.name;
    }

    static bool Animated(string name, string parameter) {
        return Find(name).GetComponent<Animator>().GetBool(parameter);
    }

    static List<string> Grid() {
        List<string> names = new List<string>();
        foreach (Transform child in Find("StageHolderPanel").transform) names.Add(child.gameObject.name);
        return names;
    }

    [Fact]
    public void StageSelectOpensOnTheDefaultTab() {
        Load("SampleScene");
        // The default tab is tab child 1; its first page lists ten stages, and only Right is
        // shown, since a later test finds three more.
        Assert.True(Find("SuperMarioBros").GetComponent<Animator>().GetBool("Selected"));
        Assert.Equal(new[] { "Delfino Plaza", "Luigi's Mansion", "Mario Bros.", "Mario Circuit", "Mario Galaxy",
            "Mushroom Kingdom", "Mushroom Kingdom II", "Mushroom Kingdom U", "Mushroomy Kingdom", "New Donk City Hall" }, Grid());
        Assert.Equal("DelfinoPlaza", Find("Delfino Plaza").transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.True(Find("Right").activeSelf);
        Assert.False(Find("Left").activeSelf);
        Assert.Equal("SUPER MARIO BROS", Find("BackgroundFranchiseName").GetComponent<Text>().text);
    }

    [Fact]
    public void InstructionsButtonOpensStageSelect() {
        Load("Instructions");
        Program.Step("Vertical=-10");
        Assert.Equal("CursorInteraction", SpriteOf("CursorImage"));
        Program.Step("Space");
        // The Space frame builds the new scene at its end; only after this frame has run its Start
        // does the grid hold ten buttons.
        Program.Step("");
        Assert.NotNull(Find("Tabs"));
        Assert.Equal(10, Grid().Count);
    }

    [Fact]
    public void QAndEChangeTabWrapping() {
        Load("SampleScene");
        // Q steps back and wraps: from SuperMarioBros, index 1, to Favorites, 0, then to Metroid,
        // 3; E from 3 wraps forward to 0.
        Program.Step("Q");
        Program.Step("Q");
        Assert.True(Animated("Metroid", "Selected"));
        Assert.Equal(new[] { "Brinstar", "Brinstar Depths", "Frigate Orpheon", "Norfair" }, Grid());
        Assert.Equal("METROID", Find("BackgroundFranchiseName").GetComponent<Text>().text);
        Program.Step("E");
        Assert.True(Animated("Favorites", "Selected"));
        Assert.False(Animated("Metroid", "Selected"));
        Assert.Equal("FAVORITES", Find("BackgroundFranchiseName").GetComponent<Text>().text);
    }

    [Fact]
    public void SpaceOnPointedTabSwitchesToIt() {
        Load("SampleScene");
        PointAt("TheLegendOfZelda");
        Assert.True(Animated("TheLegendOfZelda", "Hovered"));
        Assert.Equal("CursorSpecial", SpriteOf("CursorImage"));
        Program.Step("Space");
        Assert.True(Animated("TheLegendOfZelda", "Selected"));
        Assert.Equal("Bridge of Eldin", Grid()[0]);
    }

    [Fact]
    public void ArrowsPageTheStagesWithinThePages() {
        Load("SampleScene");
        // LeftArrow on the first page changes nothing; RightArrow then shows the last three of the
        // thirteen.
        Program.Step("LeftArrow");
        Assert.Equal("Delfino Plaza", Grid()[0]);
        Program.Step("RightArrow");
        Assert.Equal(new[] { "Princess Peach's Castle", "Rainbow Cruise", "Super Mario Maker" }, Grid());
        Assert.True(Find("Left").activeSelf);
        Assert.False(Find("Right").activeSelf);
        Program.Step("LeftArrow");
        // Space on the pointed Right arrow pages just as RightArrow does.
        PointAt("Right");
        Program.Step("Space");
        Assert.Equal("Princess Peach's Castle", Grid()[0]);
    }

    [Fact]
    public void AxesMoveTheCursorOnScreenAndHoverFollows() {
        Load("SampleScene");
        Vector3 start = CursorScript.instance.transform.position;
        Program.Step("Horizontal=1");
        // One frame at Horizontal=1 moves the cursor 1000 × 0.02 = 20; at Horizontal=1000 it is
        // clamped at half the screen width, 960, the right edge.
        Assert.Equal(start.x + CursorScript.instance.speed * Time.deltaTime, CursorScript.instance.transform.position.x);
        Program.Step("Horizontal=1000");
        Assert.Equal(Screen.width / 2, CursorScript.instance.transform.position.x);
        PointAt("Right");
        Assert.True(Animated("Right", "Hovered"));
        // One frame at Vertical=-10 moves the cursor off the arrow, so Hovered clears.
        Program.Step("Vertical=-10");
        Assert.False(Animated("Right", "Hovered"));
    }

    [Fact]
    public void PointingAtAStagePreviewsIt() {
        Load("SampleScene");
        PointAt("Mario Bros.");
        Assert.Equal("Mario Bros.", Find("StageName").GetComponent<Text>().text);
        Assert.Equal("MarioBros", SpriteOf("BackgroundStage"));
        Assert.Equal("SuperMarioBros", SpriteOf("StageFranchiseIcon"));
        Assert.Equal(Find("Mario Bros.").transform.position.x, Find("SelectedBorder").transform.position.x);
        // Moving down off the stage hides the banner and the background.
        Program.Step("Vertical=-20");
        Assert.False(Find("StageBanner").activeSelf);
        Assert.False(Find("BackgroundStage").activeSelf);
    }

    [Fact]
    public void FTogglesAFavorite() {
        Load("SampleScene");
        Program.Step("Q");
        // Favorites starts empty in this scene, so neither arrow is shown.
        Assert.Empty(Grid());
        Assert.False(Find("Left").activeSelf || Find("Right").activeSelf);
        Program.Step("E");
        PointAt("Mario Circuit");
        Program.Step("F");
        Assert.True(Find("FavoriteIndicator").activeSelf);
        Program.Step("Q");
        Assert.Equal(new[] { "Mario Circuit" }, Grid());
        PointAt("Mario Circuit");
        Program.Step("F");
        Assert.False(Find("FavoriteIndicator").activeSelf);
        // Leaving the tab and coming back rebuilds the Favorites grid, which is now empty again.
        Program.Step("E");
        Program.Step("Q");
        Assert.Empty(Grid());
    }

    [Fact]
    public void SpaceChoosesAStageAndLocksTheCursor() {
        Load("SampleScene");
        PointAt("Mario Bros.");
        Vector3 at = CursorScript.instance.transform.position;
        Program.Step("Space");
        // Child 3 is the selection mark on the chosen button, and child 4 is the dim on the
        // others.
        Assert.True(Find("Mario Bros.").transform.GetChild(3).gameObject.activeSelf);
        Assert.True(Find("Delfino Plaza").transform.GetChild(4).gameObject.activeSelf);
        Assert.False(Find("Mario Bros.").transform.GetChild(4).gameObject.activeSelf);
        Assert.True(Animated("StageBanner", "Selected") && Animated("BackgroundStage", "Selected") && Animated("Cursor", "Selected"));
        Assert.Equal(57, Find("StageName").GetComponent<Text>().fontSize);
        // While a stage is chosen, a frame with an axis, Q and F moves nothing, changes no tab and
        // marks no favorite.
        Program.Step("Horizontal=5 Q F");
        Assert.Equal(at.x, CursorScript.instance.transform.position.x);
        Assert.True(Animated("SuperMarioBros", "Selected"));
        Assert.False(Find("FavoriteIndicator").activeSelf);
        // Space again undoes the choice: the marks, dims, Selected flag and font size all go back.
        Program.Step("Space");
        Assert.False(Find("Mario Bros.").transform.GetChild(3).gameObject.activeSelf);
        Assert.False(Find("Delfino Plaza").transform.GetChild(4).gameObject.activeSelf);
        Assert.False(Animated("StageBanner", "Selected"));
        Assert.Equal(40, Find("StageName").GetComponent<Text>().fontSize);
    }

    [Fact]
    public void RandomShowsAStageOfTheGrid() {
        Load("SampleScene");
        PointAt("Random");
        Program.Step("Space");
        Assert.Contains(Find("StageName").GetComponent<Text>().text, Grid());
        Assert.True(Find("StageBanner").activeSelf);
        // On Favorites, which is empty here, and with the cursor moved off, Random shows no
        // banner.
        Program.Step("Q");
        Program.Step("Vertical=-20");
        PointAt("Random");
        Program.Step("Space");
        Assert.False(Find("StageBanner").activeSelf);
    }

    [Fact]
    public void EscapeQuits() {
        Load("SampleScene");
        Program.Step("Escape");
        Assert.False(Application.isPlaying);
        // isPlaying is static; if it were left false, it would stay false for the tests that run
        // after this one.
        Application.isPlaying = true;
    }
}
