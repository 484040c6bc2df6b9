// The start: does the host's part that Unity's player does. It loads the
// "Instructions" scene, then runs a frame for each line of standard input and
// prints the screen after it.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        Scenes.Register();
        SceneManager.LoadScene("Instructions");
        // Roots are still empty, so this frame only builds the scene; its Start calls come with
        // the first input line
        SceneManager.RunFrame();
        string line;
        // Ends at end of input or once Application.Quit clears isPlaying
        while (Application.isPlaying && (line = Console.ReadLine()) != null) {
            Step(line);
            Console.WriteLine(ScreenText());
        }
    }

    //Words that name a KeyCode go down in this frame; Horizontal=N and Vertical=N set the axes
    public static void Step(string line) {
        // Keys and axes hold for one frame only
        Input.keysDown.Clear();
        Input.axes.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            string[] axis = word.Split('=');
            // Words with one '=' are axes; words naming no KeyCode are ignored
            if (axis.Length == 2) {
                // Invariant culture, so "-0.5" parses the same in any locale
                Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            } else if (Enum.TryParse(word, out KeyCode key)) {
                Input.keysDown.Add(key);
            }
        }
        SceneManager.RunFrame();
    }

    //Each active object under its parent, with its position and what it shows
    public static string ScreenText() {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in SceneManager.roots) {
            Print(root.transform, "", sb);
        }
        return sb.ToString();
    }

    static void Print(Transform t, string indent, StringBuilder sb) {
        // An inactive object hides its whole subtree
        if (!t.gameObject.activeSelf) return;
        // Position 150 prints as "150", -12.5 as "-12.5"
        sb.Append($"{indent}{t.gameObject.name} ({t.position.x:0.#}, {t.position.y:0.#})");
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Animator animator = t.GetComponent<Animator>();
        if (text) sb.Append($" \"{text.text}\" size {text.fontSize}");
        if (image && image.sprite) sb.Append($" [{image.sprite.name}]");
        foreach (string b in new[] { "Selected", "Hovered" }) {
            if (animator && animator.GetBool(b)) sb.Append(" " + b);
        }
        sb.AppendLine();
        foreach (Transform child in t) {
            Print(child, indent + "  ", sb);
        }
    }
}
