using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//The stand-in's state is static, as Unity's is, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
    public JobTests() {
        Scenes.Register();
    }

    //Loads the scene by its name, as the start does, and runs its first frame
    static void Load(string scene) {
        SceneManager.LoadScene(scene);
        SceneManager.RunFrame();
        Program.Step("");
    }

    static GameObject Find(string name) {
        Queue<Transform> queue = new Queue<Transform>();
        foreach (GameObject root in SceneManager.roots) queue.Enqueue(root.transform);
        while (queue.Count > 0) {
            Transform t = queue.Dequeue();
            if (t.gameObject.name == name) return t.gameObject;
            foreach (Transform child in t) queue.Enqueue(child);
        }
        return null;
    }

    static List<string> Grid() {
        List<string> names = new List<string>();
        foreach (Transform child in Find("StageHolderPanel").transform) names.Add(child.gameObject.name);
        return names;
    }

    [Fact]
    public void StageSelectOpensOnTheDefaultTab() {
        Load("SampleScene");
        Assert.True(Find("SuperMarioBros").GetComponent<Animator>().GetBool("Selected"));
        Assert.Equal(new[] { "Delfino Plaza", "Luigi's Mansion", "Mario Bros.", "Mario Circuit", "Mario Galaxy",
            "Mushroom Kingdom", "Mushroom Kingdom II", "Mushroom Kingdom U", "Mushroomy Kingdom", "New Donk City Hall" }, Grid());
        Assert.Equal("DelfinoPlaza", Find("Delfino Plaza").transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.True(Find("Right").activeSelf);
        Assert.False(Find("Left").activeSelf);
        Assert.Equal("SUPER MARIO BROS", Find("BackgroundFranchiseName").GetComponent<Text>().text);
    }
}
