// The start: plays the Unity engine's part, which can't be had here. It loads scene "menu", then
// runs frames while it reads typed commands, one a line, in place of mouse and keyboard.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main() {
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start() {
		Engine.quit = false;
		Engine.Load("menu");
		Engine.Frame();
	}

	// Runs one command and at least one frame.
	public static void Command(string line) {
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		string name = words.Length > 1 ? words[1] : null;
		int frames = 1;
		switch (command) {
			case "click":
				Input.mouse = true;
				Input.target = Find(name);
				break;
			case "hover":
				Input.hover = Find(name);
				break;
			case "escape":
				Input.escape = true;
				break;
			case "wait":
				if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Console.WriteLine("wait takes seconds, as in: wait 1.5");
				frames = Math.Max(1, (int)Math.Round(seconds * 30));
				break;
			case "show":
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				Console.WriteLine("commands: click [NAME], hover [NAME], escape, wait SECONDS, show, quit");
				break;
		}
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
		if (command == "show") {
			foreach (GameObject go in Engine.objects) if (go.transform.parent == null) Show(go, "");
		}
	}

	static GameObject Find(string name) {
		GameObject go = name == null ? null : GameObject.Find(name);
		if (name != null && go == null) Console.WriteLine("no active object named " + name);
		return go;
	}

	// The stand-in for the screen: each active object with its position, scale, text, sprite and
	// colour alpha.
	static void Show(GameObject go, string indent) {
		if (!go.activeSelf) return;
		string line = indent + go.name + " at " + Show(go.transform.position) + " scale " + Show(go.transform.localScale);
		string text = go.GetComponent<TextMesh>()?.text ?? go.GetComponent<Text>()?.text;
		if (text != null) line += " text \"" + text + "\"";
		if (go.GetComponent<SpriteRenderer>() is SpriteRenderer renderer) line += Show(renderer.sprite, renderer.color);
		if (go.GetComponent<Image>() is Image image) line += Show(image.sprite, image.color);
		Console.WriteLine(line);
		foreach (Transform child in go.transform.children) Show(child.gameObject, indent + "  ");
	}
	static string Show(Vector3 v) {
		return "(" + v.x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.##", CultureInfo.InvariantCulture) + ")";
	}
	static string Show(Sprite sprite, Color color) {
		return " sprite " + (sprite == null ? "none" : sprite.name) + " alpha " + Math.Clamp(color.a, 0, 1);
	}
}
